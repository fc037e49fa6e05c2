/*
 * Builds a network-setting command for a host and hands it to the base class to send and queue.
 * CreateDataPacket reserves room for the system header, writes the IPv4 address, subnet mask,
 * gateway and port, and then writes the header over the reserved space. SetNetwork always returns
 * true, whatever happens during the send.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using RCUHost.Protocols;
using Common;
using Dao;
using Domain;

namespace RCUHost.Implement
{
    public class NetworkSettingReceiver : GenericReceiverBase, INetworkSettingReceiver
    {
        public bool SetNetwork(Host host, string ip, string subnetmask, string gateway, int port)
        {
            byte[] data = this.CreateDataPacket(ip, subnetmask, gateway, port);
            SendAndPushCommandQueue(data, host.HostNumber, host.MAC);

            return true;
        }

        private byte[] CreateDataPacket(string ip, string subnetmask, string gateway, int port)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                int structSize = StructConverter.SizeOf(typeof(SystemHeader));
                // The header's length field depends on the payload, so the payload is written
                // first and the header is filled in afterwards.
                ms.Seek(structSize, SeekOrigin.Begin);
                ms.Write(IPAddress.Parse(ip).GetAddressBytes(), 0, 4);
                ms.Write(IPAddress.Parse(subnetmask).GetAddressBytes(), 0, 4);
                ms.Write(IPAddress.Parse(gateway).GetAddressBytes(), 0, 4);
                // The port is cast to Int16, and BitConverter writes it in the machine's byte
                // order: 8080 (0x1F90) becomes 0x90 0x1F on little-endian hardware.
                ms.Write(BitConverter.GetBytes((Int16)port), 0, 2);
                //装配
                ms.Write(new byte[2], 0, 2);
                // The payload is 4+4+4+2+2 = 16 bytes, so the header is created for 16 bytes.
                SystemHeader header = CreateSystemHeader((int)ms.Length - structSize);

                byte[] headerData = StructConverter.StructToBytes(header);
                ms.Seek(0, SeekOrigin.Begin);
                ms.Write(headerData, 0, headerData.Length);

                return ms.ToArray();
            }
        }

        public override CommandType CommandType
        {
            get { return CommandType.NetworkSetting; }
        }
    }

}
