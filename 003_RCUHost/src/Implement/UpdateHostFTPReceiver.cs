/*
 * Starts FTP-based updates on RCU hosts and tracks their progress from host replies. Update checks
 * its inputs, then for each host it sends a request frame describing the FTP server, file MD5,
 * file type and file name, adds a worker to updateHostList and records an Initialize status.
 * Process later decodes each reply, finds the matching worker, logs the reply and moves the stored
 * status to Ready, Downloading or Failed. Each Update clears updateHostList, so a reply is acted
 * on only if its host was in the latest Update call and has not yet left the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Common;
using Dao;
using Domain;
using RCUHost.Protocols;
using System.Text;
using log4net;


namespace RCUHost.Implement
{
    /// <summary>
    /// 主机升级FTP接收者实现
    /// </summary>
    public class UpdateHostFTPReceiver : GenericReceiverBase, IUpdateHostFTPReceiver
    {
        private static ILog logger = LogManager.GetLogger(typeof(UpdateHostFTPReceiver));

        /// <summary>
        /// 主机升级状态仓储
        /// </summary>
        public IHostUpdateStatusRepository HostUpdateStatusRepository { get; set; }


        /// <summary>
        /// 升级终端
        /// </summary>
        /// <param name="hostUpdate"></param>
        /// <param name="fileType"></param>
        /// <param name="fileHref"></param>
        /// <param name="fileMd5"></param>
        /// <param name="hosts"></param>
        public void Update(HostUpdate hostUpdate, FileType fileType, string fileHref, string fileMd5, IList<Host> hosts)
        {
            // All checks run before anything is sent. An empty host list, an empty fileHref or a
            // file missing under the application path throws ApplicationException and leaves
            // updateHostList untouched.
            if (hosts == null || hosts.Count == 0)
                throw new ApplicationException("升级失败，没有找到需要升级的主机。");

            if (string.IsNullOrEmpty(fileHref))
                throw new ApplicationException("升级失败，无效的升级文件。");

            var filePath = Tools.GetApplicationPath() + fileHref;
            if (!File.Exists(filePath))
                throw new ApplicationException(string.Format("升级失败，【{0}】文件不存在。", filePath));

            // Clearing drops the workers of any earlier call, so replies from hosts of an earlier
            // batch no longer match in Process.
            updateHostList.Clear();
            //调用升级命令
            foreach (var host in hosts)
            {
                var updateFileMd5 = fileMd5;
                // The file name sent is fileHref from its first '/' onward: "upload/fw.bin"
                // becomes "/fw.bin". Without a '/', IndexOf returns -1 and Substring throws, after
                // requests have already gone to any earlier hosts in the loop.
                SendUpdateRequest(host, updateFileMd5, (byte) fileType, fileHref.Substring(fileHref.IndexOf("/")));
                updateHostList.Add(new UpdateHostWorker(host,hostUpdate, MessageIP, fileHref, filePath));

                //保存状态
                var hostUpdateStatus = HostUpdateStatusRepository.Get(host, hostUpdate);
                if (hostUpdateStatus == null)
                {
                    hostUpdateStatus = new HostUpdateStatus();
                    hostUpdateStatus.Host = host;
                    hostUpdateStatus.HostUpdate = hostUpdate;
                    hostUpdateStatus.PublishTime = DateTime.Now;
                }
                // A host that is sent the request again is reset to Initialize, whatever its
                // earlier status was.
                hostUpdateStatus.Status = (int) HostUpdateStatusType.Initialize;
                hostUpdateStatus.UpdatedTime = DateTime.Now;
                HostUpdateStatusRepository.SaveOrUpdate(hostUpdateStatus);
            }
        }

        /// <summary>
        /// 升级主机List
        /// </summary>
        private IList<UpdateHostWorker> updateHostList = new List<UpdateHostWorker>();

        public override void Process(ReceiverContext context)
        {
            //包头长度
            int headerLength = Common.StructConverter.SizeOf(context.SystemHeader.Value);
            // The reply struct is read right after the header. If BytesToStruct does not yield an
            // UpdateHostPacketReply, the as-cast gives null and the reply is ignored.
            var data = DecodeUpdateHostPacketReply(context.Data, headerLength);
            if (data != null)
            {
                // A worker matches when its host's hotel code and host number equal those decoded
                // from the reply header. The first match is used.
                var hostUpdateWorker = updateHostList.FirstOrDefault(
                    r => r.Host.SysHotel.Code == context.SystemHeader.Value.HostNumber.ToHotelCode().ToString()
                         && r.Host.HostNumber == context.SystemHeader.Value.HostNumber.ToString());

                if (hostUpdateWorker != null)
                {
                    //记录系统日志
                    SaveSystemLog(
                        (int)LogTypeEnum.HostUpdate,
                        "升级主机",
                        string.Format("收到主机({0})升级回复命令，状态：{1}", hostUpdateWorker.Host.RoomNumber, data.Value.Status),
                        "收到命令",
                        "RCU",
                        context.RemoteEndPoint.Address.ToString(),
                        hostUpdateWorker.Host.SysHotel.ID
                      );

                    var hostUpdateStatus = HostUpdateStatusRepository.Get(hostUpdateWorker.Host, hostUpdateWorker.HostUpdate);
                    // If the stored row is missing, it is recreated as Initialize before the reply
                    // status is applied.
                    if (hostUpdateStatus == null)
                    {
                        hostUpdateStatus = new HostUpdateStatus();
                        hostUpdateStatus.Host = hostUpdateWorker.Host;
                        hostUpdateStatus.HostUpdate = hostUpdateWorker.HostUpdate;
                        hostUpdateStatus.PublishTime = DateTime.Now;
                        hostUpdateStatus.Status = (int) HostUpdateStatusType.Initialize;
                    }
                    // Ready keeps the worker in the list, so later replies from that host still
                    // match. Downloading answers the host with Reply and removes the worker. Any
                    // other status marks the row Failed and removes the worker.
                    switch (data.Value.Status)
                    {
                        //正在下载
                        case (byte)HostUpdateStatusType.Ready:
                            hostUpdateStatus.Status = (int) HostUpdateStatusType.Ready;
                            break;
                        //开始下载
                        case (byte)HostUpdateStatusType.Downloading :
                            Reply(context);
                            hostUpdateStatus.Status =(int) HostUpdateStatusType.Downloading;
                            updateHostList.Remove(hostUpdateWorker);
                            break;
                        //下载失败
                        default:
                            hostUpdateStatus.Status = (int) HostUpdateStatusType.Failed;
                            updateHostList.Remove(hostUpdateWorker);
                            break;
                    }
                    hostUpdateStatus.UpdatedTime = DateTime.Now;
                    HostUpdateStatusRepository.SaveOrUpdate(hostUpdateStatus);
                }
            }
        }

        public override Protocols.CommandType CommandType
        {
            get { return Protocols.CommandType.FTPUpdate; }
        }

        /// <summary>
        /// 发送升级请求
        /// </summary>
        /// <param name="host">主机</param>
        /// <param name="updateFileMd5">包文件MD5</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="fileName">文件名</param>
        private void SendUpdateRequest(Host host,string updateFileMd5,byte fileType,string fileName)
        {
            // Unlike the other receivers here, the request goes out through Send rather than
            // SendAndPushCommandQueue.
            var sendData = CreateUpdateRequestPacket(updateFileMd5, fileType,fileName);//数据包;
            Send(sendData, host.HostNumber,host.MAC);
        }
        /// <summary>
        /// 创建主机升级FTP数据包
        /// </summary>
        /// <returns></returns>
        private byte[] CreateUpdateRequestPacket(string updateFileMd5, byte fileType,string fileName)
        {
            SystemHeader systemHeader = CreateSystemHeader();
            int headerLength = Common.StructConverter.SizeOf(systemHeader); //包头长度

            // The FTP address, port, user name and password come from base-class members.
            // IPAddress.Parse throws FormatException if FTPServer is not an IP literal.
            var ftpIp = IPAddress.Parse(FTPServer).GetAddressBytes();
            var ftpPort = BitConverter.GetBytes(FTPPort);
            var userNameByte = Encoding.Default.GetBytes(FTPName);
            var passwordByte = Encoding.Default.GetBytes(FTPPassword);

            //文件MD5码
            var md5ToUintArray = Tools.MD5StringToUIntArray(updateFileMd5);
            //文件名
            var fileNameByte = Encoding.Default.GetBytes(fileName);
            using (MemoryStream ms = new MemoryStream())
            {
                // The header area is skipped now and written over the zero-filled gap once the
                // full length is known.
                ms.Seek(headerLength, SeekOrigin.Begin);
                ms.Write(ftpIp, 0, ftpIp.Length);//FTP地址
                ms.Write(ftpPort, 0, ftpPort.Length);//FTP端口号         
                // The MD5 string is written as four 4-byte values from Tools.MD5StringToUIntArray,
                // each in BitConverter's machine byte order.
                ms.Write(BitConverter.GetBytes(md5ToUintArray[0]), 0, 4);//文件MD5码
                ms.Write(BitConverter.GetBytes(md5ToUintArray[1]), 0, 4);//文件MD5码
                ms.Write(BitConverter.GetBytes(md5ToUintArray[2]), 0, 4);//文件MD5码
                ms.Write(BitConverter.GetBytes(md5ToUintArray[3]), 0, 4);//文件MD5码 
                ms.Write(new byte[]{fileType}, 0, 1);//文件类型
                // Each length field takes the first byte of BitConverter's four-byte Int32, which
                // is the low byte on little-endian machines. Each length therefore travels in one
                // byte and covers 0–255.
                ms.Write(BitConverter.GetBytes(userNameByte.Length), 0, 1);//FTP用户名长度   
                ms.Write(BitConverter.GetBytes(passwordByte.Length), 0, 1);//FTP密码长度
                ms.Write(BitConverter.GetBytes(Tools.GetLength(fileName)), 0, 1);//FTP升级包文件名长度
                ms.Write(userNameByte, 0, userNameByte.Length);//用户名
                ms.Write(passwordByte, 0, passwordByte.Length);//密码
                ms.Write(fileNameByte, 0, fileNameByte.Length);//文件名
                ms.Write(new byte[2], 0, 2);//包尾
                ms.Seek(0, SeekOrigin.Begin);

                // FrameLength counts the whole frame, header and trailer included, because
                // ms.Length already spans the skipped header area.
                systemHeader.FrameLength = (ushort)ms.Length;//数据包长度
                // FrameNo is set to 0xFFFF, replacing whatever value CreateSystemHeader gave it.
                systemHeader.FrameNo = 0xFFFF;
                byte[] bHeader = Common.StructConverter.StructToBytes(systemHeader);//头
                ms.Write(bHeader, 0, bHeader.Length);

                return ms.ToArray();
            }
        }



        /// <summary>
        /// 解码主机升级应答
        /// </summary>
        /// <param name="data">数据包</param>
        /// <param name="startIndex"></param>
        private UpdateHostPacketReply? DecodeUpdateHostPacketReply(byte[] data, int startIndex)
        {
            return Common.StructConverter.BytesToStruct(data, startIndex, typeof(UpdateHostPacketReply)) as UpdateHostPacketReply?;
        }
    }
}
