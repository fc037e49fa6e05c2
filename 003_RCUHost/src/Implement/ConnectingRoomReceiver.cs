/*
 * Sends one room-control frame, built once, to every host in the list, so each host receives the
 * IP addresses of all listed hosts. The body is a flag (1 to connect, 0 to cancel), a one-byte
 * host count, four IPv4 bytes per host and two zero check bytes. The header is written last, into
 * space reserved at the start of the stream.
 */
using Common;
using Domain;
using RCUHost.Protocols;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace RCUHost.Implement
{
    public class ConnectingRoomReceiver : GenericReceiverBase, IConnectingRoomReceiver
    {
        public void ConnectRoom(IList<Host> hostList, bool cancel = false)
        {
            byte[] data = CreateDataPacket(hostList, cancel);
            foreach (Host host in hostList)
            {
                Send(data, host.HostNumber, host.MAC);
            }
        }

        public override CommandType CommandType
        {
            get { return CommandType.RoomControl; }
        }

        public byte[] CreateDataPacket(IList<Host> hostList, bool cancel)
        {
            int len = StructConverter.SizeOf(typeof(SystemHeader));
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Seek(len, SeekOrigin.Begin);

                ms.WriteByte((byte)(cancel ? 0 : 1));

                // Only the low byte of the count is written, so a list of 256 hosts is sent as 0.
                ms.WriteByte((byte)hostList.Count);

                foreach (Host host in hostList)
                {
                    ms.Write(IPAddress.Parse(host.IP).GetAddressBytes(), 0, 4);
                }

                //用于下位机监测数据包是否有误
                ms.Write(new byte[2], 0, 2);

                // The length passed here leaves out the header. With three hosts it is 1 + 1 + 12
                // + 2 = 16.
                SystemHeader header = CreateSystemHeader((int)ms.Length - len);

                byte[] structbytes = StructConverter.StructToBytes(header);

                ms.Seek(0, SeekOrigin.Begin);
                ms.Write(structbytes, 0, structbytes.Length);

                return ms.ToArray();
            }
        }
    }
}
