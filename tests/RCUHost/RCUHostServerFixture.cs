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
            using (var rcu = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                rcu.Client.ReceiveTimeout = timeoutMs;
                foreach (var frame in frames)
                {
                    rcu.Send(frame, frame.Length, "127.0.0.1", 3339);
                }
                try
                {
                    IPEndPoint from = null;
                    return rcu.Receive(ref from);
                }
                catch (SocketException)
                {
                    return null;
                }
            }
        }
    }

    [CollectionDefinition("RCUHost")]
    public class RCUHostCollection : ICollectionFixture<RCUHostServerFixture>
    {
    }
}
