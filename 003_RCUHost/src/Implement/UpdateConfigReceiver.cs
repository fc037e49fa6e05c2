/*
 * Asks hosts to fetch a new configuration file. It validates the request, counts the file's
 * 512-byte blocks, and sends each host one request frame carrying the file's MD5, the block count
 * and this server's IP and message port. Process does nothing with incoming frames of this type.
 */
using Common;
using Domain;
using RCUHost.Protocols;
using RCUHost.RCUHostCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace RCUHost.Implement
{
    public class UpdateConfigReceiver : GenericReceiverBase, IUpdateConfigReceiver
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(UpdateConfigReceiver));

        private const int BLOCK_SIZE = 512;

        public override void Process(ReceiverContext context)
        {
        }
        public override CommandType CommandType
        {
            get { return CommandType.UpdateConfig; }
        }

        public void Update(HostUpdate hostUpdate, IList<Host> hosts)
        {
            // Checks run in this order: empty host list, empty Href, then missing file. Each
            // failure throws ApplicationException, and no host is sent anything.
            if (hosts == null || hosts.Count == 0)
            {
                throw new ApplicationException("升级失败，没有找到需要升级的主机。");
            }
            if (string.IsNullOrEmpty(hostUpdate.Href))
            {
                throw new ApplicationException("升级失败，无效的配置文件。");
            }

            string filename = Tools.GetApplicationPath() + hostUpdate.Href;
            if (!File.Exists(filename))
            {
                throw new ApplicationException("升级失败，【" + filename + "】不是有效的配置文件。");
            }

            FileInfo fileInfo = new FileInfo(filename);
            // Rounds up, so a 1300-byte file gives 1300 / 512 = 2.54 and therefore 3 blocks; an
            // empty file gives 0.
            ushort blockCount = (ushort)Math.Ceiling((double)fileInfo.Length / BLOCK_SIZE);

            foreach (var host in hosts)
            {
                // The MD5 is taken from hostUpdate as given; it is not computed from the file
                // here.
                SendUpdateRequest(host, hostUpdate.Md5, blockCount);
            }
        }

        public void SendUpdateRequest(Host host, string updateFileMd5, ushort blockNum)
        {
            byte[] data = CreateUpdateConfigRequestPacket(updateFileMd5, blockNum);
            Send(data, host.HostNumber, host.MAC);
        }

        private byte[] CreateUpdateConfigRequestPacket(string updateFileMd5, ushort blockNum)
        {
            SystemHeader header = CreateSystemHeader();
            int len = StructConverter.SizeOf(header);

            byte[] ip = IPAddress.Parse(Tools.GetLocalIP()).GetAddressBytes();
            byte[] port = BitConverter.GetBytes((ushort)MessagePort);

            uint[] md5 = Tools.MD5StringToUIntArray(updateFileMd5);

            using (var ms = new MemoryStream())
            {
                // Header space is reserved first; the header itself is written after the body,
                // once the full length is known.
                ms.Seek(len, SeekOrigin.Begin);

                // Four 32-bit words, 16 bytes in total, from Tools.MD5StringToUIntArray, each
                // written in machine byte order.
                ms.Write(BitConverter.GetBytes(md5[0]), 0, 4);
                ms.Write(BitConverter.GetBytes(md5[1]), 0, 4);
                ms.Write(BitConverter.GetBytes(md5[2]), 0, 4);
                ms.Write(BitConverter.GetBytes(md5[3]), 0, 4);

                ms.Write(BitConverter.GetBytes(blockNum), 0, 2);

                ms.Write(ip, 0, ip.Length);
                ms.Write(port, 0, port.Length);

                //用于下位机监测数据包是否有误
                ms.Write(new byte[2], 0, 2);
                ms.Seek(0, SeekOrigin.Begin);

                // Covers the whole frame, header included, because ms.Length counts every byte
                // written; the seek above does not change it.
                header.FrameLength = (ushort)ms.Length;
                // FrameNo is fixed at 0xFFFF for this request.
                header.FrameNo = 0xFFFF;

                var structbytes = StructConverter.StructToBytes(header);
                ms.Write(structbytes, 0, structbytes.Length);

                return ms.ToArray();
            }
        }

        private UpdateConfigPacketReply? DecodeUpdateConfigPacketReply(byte[] data, int startIndex)
        {
            object structPacket = StructConverter.BytesToStruct(data, startIndex, typeof(UpdateConfigPacketReply));
            return structPacket as UpdateConfigPacketReply?;
        }
    }
}
