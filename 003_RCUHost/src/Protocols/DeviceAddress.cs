using System;
using System.Linq;

namespace RCUHost.Protocols
{
    /// <summary>
    /// The 4-byte device address of a frame. Chosen text form (DESIGN.md): type byte, address byte
    /// and the 2-byte loop (low byte first), each as 3 digits, e.g. "004000001"; a zero type byte
    /// marks a group, written as its 3 group bytes with dots, e.g. "1.2.3".
    /// </summary>
    public class DeviceAddress
    {
        private readonly byte[] bytes;

        public DeviceAddress(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static DeviceAddress Parse(string address)
        {
            var loop = BitConverter.GetBytes(ushort.Parse(address.Substring(6)));
            return new DeviceAddress(new[] { byte.Parse(address.Substring(0, 3)), byte.Parse(address.Substring(3, 3)), loop[0], loop[1] });
        }

        public byte[] GetBytes()
        {
            return bytes;
        }

        public override string ToString()
        {
            if (bytes[0] == 0)
            {
                return string.Join(".", bytes.Skip(1));
            }
            return bytes[0].ToString("000") + bytes[1].ToString("000") + BitConverter.ToUInt16(bytes, 2).ToString("000");
        }
    }
}
