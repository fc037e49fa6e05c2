using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Common
{
    /// <summary>
    /// Byte, bit, time and network helpers. Multi-byte numbers are little-endian, like the
    /// BitConverter fields of the same frames.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// CRC-16/MODBUS of data[0..length): reflected poly 0xA001, init 0xFFFF, no final XOR
        /// (check value of "123456789" is 0x4B37).
        /// </summary>
        public static ushort CRC16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>
        /// Upper-case hex without separators.
        /// </summary>
        public static string ByteToString(this byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        public static long Byte4ToLong(byte[] bytes)
        {
            return BitConverter.ToUInt32(bytes, 0);
        }

        public static byte[] LongToByte4(long value)
        {
            return BitConverter.GetBytes((uint)value);
        }

        public static int ByteToInt(byte[] bytes)
        {
            return BitConverter.ToUInt16(bytes, 0);
        }

        public static byte[] Int32ToByte2(int value)
        {
            return BitConverter.GetBytes((ushort)value);
        }

        /// <summary>
        /// bit0 is the highest of the four bits (0x08), bit3 the lowest (0x01).
        /// </summary>
        public static byte CombineBitsToByte(bool bit0, bool bit1, bool bit2, bool bit3)
        {
            return (byte)((bit0 ? 8 : 0) | (bit1 ? 4 : 0) | (bit2 ? 2 : 0) | (bit3 ? 1 : 0));
        }

        /// <summary>
        /// The program's folder, without a trailing separator.
        /// </summary>
        public static string GetApplicationPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>
        /// GB2312 bytes of value, cut or zero-padded to length.
        /// </summary>
        public static byte[] GetBytes(string value, int length)
        {
            byte[] result = new byte[length];
            byte[] bytes = Encoding.GetEncoding("GB2312").GetBytes(value ?? "");
            Array.Copy(bytes, result, Math.Min(bytes.Length, length));
            return result;
        }

        public static int GetLength(string value)
        {
            return Encoding.Default.GetBytes(value).Length;
        }

        public static string GetLocalIP()
        {
            var ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return ip == null ? IPAddress.Loopback.ToString() : ip.ToString();
        }

        public static IPAddress GetIPByDomain(string domain)
        {
            return Dns.GetHostAddresses(domain).First(a => a.AddressFamily == AddressFamily.InterNetwork);
        }

        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public static long GetUnixTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Unix time in seconds of a local time.
        /// </summary>
        public static long GetCurrentTimeStamp(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeSeconds();
        }

        public static DateTime GetCurrentDateTime(long timeStamp)
        {
            return TimeHelper.ToDateTime(timeStamp);
        }

        /// <summary>
        /// 32 hex digits to four uints, each read little-endian from 4 bytes.
        /// </summary>
        public static uint[] MD5StringToUIntArray(string md5)
        {
            var result = new uint[4];
            for (int i = 0; i < 16; i++)
                result[i / 4] |= (uint)Convert.ToByte(md5.Substring(i * 2, 2), 16) << (8 * (i % 4));
            return result;
        }

        /// <summary>
        /// Runs action once after interval milliseconds.
        /// </summary>
        public static void SetTimeout(double interval, Action action)
        {
            Task.Delay(TimeSpan.FromMilliseconds(interval)).ContinueWith(t => action());
        }
    }

    public static class TimeHelper
    {
        /// <summary>
        /// Unix seconds to local time.
        /// </summary>
        public static DateTime ToDateTime(long unixTimeSeconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTimeSeconds).LocalDateTime;
        }
    }

    public static class CPUData
    {
        private static readonly DateTime start = DateTime.Now;
        private static readonly Stopwatch watch = Stopwatch.StartNew();

        /// <summary>
        /// Now, to the Stopwatch's resolution.
        /// </summary>
        public static DateTime GetNowPrecise()
        {
            return start + watch.Elapsed;
        }
    }

    public class UDPPackageCount
    {
        public long Count { get; set; }

        public ConcurrentDictionary<string, long> FenLei { get; set; }
    }
}
