using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Common;
using RCUHost.Implement;
using RCUHost.Protocols;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The RCU host server, started once in this process by RCUHostServer's own start, for the tests
    /// of the collection "RCUHost"; and the means to play an RCU against it on UDP 3339.
    /// </summary>
    public class RCUHostServerFixture : IDisposable
    {
        public readonly HostServer Server;
        public readonly List<GenericReceiverBase> Receivers;

        public RCUHostServerFixture()
        {
            Server = RCUHostServer.Program.Start(out Receivers);
        }

        public void Dispose()
        {
            Server.Close();
        }

        /// <summary>
        /// A frame as an RCU sends it: the project's SystemHeader, the body and the CRC.
        /// </summary>
        public static byte[] Frame(CommandType cmd, ushort frameNo, HostNumber host, params byte[] body)
        {
            var header = new SystemHeader { Signature = SystemHeader.SIGNATURE, SystemID = SystemHeader.SYSTEM_ID.ToCharArray(), CmdType = (byte)cmd, FrameNo = frameNo, HostNumber = host };
            header.FrameLength = (ushort)(StructConverter.SizeOf(header) + body.Length + 2);
            var frame = StructConverter.StructToBytes(header).Concat(body).Concat(new byte[2]).ToArray();
            var crc = Tools.CRC16(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// Sends the frames in turn from one RCU socket; the first frame the server sends back, or
        /// null if none comes within the timeout.
        /// </summary>
        public static byte[] Send(int timeoutMs, params byte[][] frames)
        {
            using (var rcu = new Rcu())
            {
                rcu.Send(frames);
                return rcu.Next(timeoutMs);
            }
        }
    }

    /// <summary>One RCU socket; Next is the next frame the server sends it that matches, or null.</summary>
    public class Rcu : IDisposable
    {
        public readonly UdpClient Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

        public int Port { get { return ((IPEndPoint)Udp.Client.LocalEndPoint).Port; } }

        public void Send(params byte[][] frames)
        {
            foreach (var f in frames) Udp.Send(f, f.Length, "127.0.0.1", 3339);
        }

        public byte[] Next(int ms = 5000, Func<byte[], bool> match = null)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end;)
            {
                Udp.Client.ReceiveTimeout = Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds);
                try
                {
                    IPEndPoint from = null;
                    var f = Udp.Receive(ref from);
                    if (match == null || match(f)) return f;
                }
                catch (SocketException) { }
            }
            return null;
        }

        /// <summary>Sends the frame; the next frame the server sends, or null.</summary>
        public byte[] Ask(byte[] frame)
        {
            Send(frame);
            return Next();
        }

        public void Dispose() { Udp.Close(); }
    }

    [CollectionDefinition("RCUHost")]
    public class RCUHostCollection : ICollectionFixture<RCUHostServerFixture>
    {
    }
}
