/*
 * Upgrades host firmware. Update checks the file, caches each host's ID for three minutes, and
 * sends each host a request with the server IP, TFTP port, file MD5, block count, file type and
 * file name. It also records an UpdateHostWorker and a pending status of 0 per host. Process
 * decodes host replies on a pool task and matches each one to a worker by host number. It stores
 * ready (0), done (1) or failed (any other value) in the repositories and passes it to
 * UploadCurrentVersionReceiver.UP_Grade_Json. The worker list is the state the two paths share,
 * and every access to it is locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Configuration;
using System.Threading.Tasks;
using Domain;
using Common;
using RCUHost.Protocols;

namespace RCUHost.Implement
{
    /// <summary>
    /// 终端设备升级处理类
    /// </summary>
    public class UpdateHostReceiver : GenericReceiverBase, IUpdateHostReceiver
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(UpdateHostReceiver));
        /// <summary>
        /// Convert.ToInt16 turns a missing key into 0 and throws for values above 32767.
        /// </summary>
        private readonly int TFTP_PORT = Convert.ToInt16(ConfigurationManager.AppSettings["TFTPPort"]);//TFTP服务器监听端口号
        /// <summary>
        /// The block count in the request is the file size divided by this, rounded up.
        /// </summary>
        private const int BLOCK_SIZE = 512;//块大小
        /// <summary>
        /// 放置正在升级的主机列表. Reply tasks run on pool threads, so every use of it locks it.
        /// </summary>
        private IList<UpdateHostWorker> updateHostList = new List<UpdateHostWorker>();


        #region 对象注入
        private Dao.IHostRepository _HostRepository;
        /// <summary>
        /// HostRepository对象
        /// </summary>
        public Dao.IHostRepository HostRepository { get => _HostRepository; set => _HostRepository = value; }

        private Dao.IHostUpdateStatusRepository _HostUpdateStatusRepository;
        /// <summary>
        /// HostUpdateStatusRepository对象
        /// </summary>
        public Dao.IHostUpdateStatusRepository HostUpdateStatusRepository { get => _HostUpdateStatusRepository; set => _HostUpdateStatusRepository = value; }
        #endregion

        #region IUpdateHostReceiver 成员
        /// <summary>
        /// 升级主机固件
        /// </summary>
        /// <param name="hostUpdate">升级包</param>
        /// <param name="fileType">升级文件类型</param>
        /// <param name="fileHref">升级文件路径</param>
        /// <param name="fileMd5">升级文件MD5校验码</param>
        /// <param name="hosts">升级主机列表</param>
        public void Update(HostUpdate hostUpdate, FileType fileType, string fileHref, string fileMd5, IList<Domain.Host> hosts)
        {
            if (hosts == null || hosts.Count == 0)
            {
                throw new ApplicationException("升级失败，没有找到需要升级的主机。");
            }

            if (string.IsNullOrEmpty(fileHref))
            {
                throw new ApplicationException("升级失败，无效的升级文件。");
            }

            // fileHref is appended directly to the application path, so it must be relative to
            // that path.
            string path = Tools.GetApplicationPath() + fileHref;
            if (!File.Exists(path))
            {
                throw new ApplicationException(string.Format("升级失败，【{0}】文件不存在。", path));
            }

            foreach (var host in hosts)
            {
                string upgradeSQLKey = "Upgrade_UpdateSQL_" + host.HostNumber;
                // One cache entry per host number holds the host ID and expires three minutes from
                // now.
                MemoryCacheHelper.Set(upgradeSQLKey, host.ID, System.DateTimeOffset.Now.AddMinutes(3));
            }

            FileInfo file = new FileInfo(path);
            // Example: a 1300-byte file gives ceil(1300 / 512) = 3 blocks, and a 1024-byte file
            // exactly 2. The ushort holds up to 65535 blocks, which is 33,553,920 bytes.
            ushort blockNum = (ushort)Math.Ceiling((double)file.Length / BLOCK_SIZE);

            // Clearing drops the workers of any earlier call, so later replies from those hosts
            // find no worker and Process ignores them.
            lock (updateHostList)
                updateHostList.Clear();
            foreach (var host in hosts)
            {
                // The file name sent is fileHref from its first '/' onward, so "upload/fw/a.bin"
                // gives "/fw/a.bin". A href without '/' makes Substring(-1) throw.
                SendUpdateRequest(host, fileMd5, blockNum, (byte)fileType, fileHref.Substring(fileHref.IndexOf("/")));
                lock (updateHostList)
                    updateHostList.Add(new UpdateHostWorker(host, hostUpdate, MessageIP, fileHref, path));
                // With no update package, the status is kept only on the host record: status 0,
                // with the flag set to true.
                if (hostUpdate == null)
                {
                    HostRepository.SetUpgradeStatus(host, 0, true);
                    continue;
                }
                // With a package, there is one HostUpdateStatus row per host and package. An
                // existing row is reused, a missing one is created, and it is reset to 0 with a
                // new UpdatedTime.
                HostUpdateStatus hostUpdateStatus = HostUpdateStatusRepository.Get(host, hostUpdate);
                if (hostUpdateStatus == null)
                {
                    hostUpdateStatus = new HostUpdateStatus();
                    hostUpdateStatus.Host = host;
                    hostUpdateStatus.HostUpdate = hostUpdate;
                    hostUpdateStatus.PublishTime = DateTime.Now;
                }
                hostUpdateStatus.Status = 0;
                hostUpdateStatus.UpdatedTime = DateTime.Now;
                HostUpdateStatusRepository.SaveOrUpdate(hostUpdateStatus);
            }
        }
        #endregion

        #region GenericReceiverBase 成员
        /// <summary>
        /// 处理主机响应请求
        /// </summary>
        /// <param name="context">请求上下文对象</param>
        public override void Process(ReceiverContext context)
        {
            //记录数据包的系统头
            int systemHeaderSize = StructConverter.SizeOf(context.SystemHeader);
            //解析系统头后面的数据
            UpdateHostPacketReply? data = DecodeUpdateHostPacketReply(context.Data, systemHeaderSize);
            // The context and the decoded reply are passed to the task as its state object.
            var lstPackageData = new Tuple<ReceiverContext, UpdateHostPacketReply?>(context, data);
            //校验解析后的数据
            if (data != null)
            {
                // The reply is handled on a thread-pool task, and Process returns without waiting
                // for it. A failure inside it is logged.
                Task.Factory.StartNew((State) =>
                {
                    Tuple<ReceiverContext, UpdateHostPacketReply?> context1 = State as Tuple<ReceiverContext, UpdateHostPacketReply?>;
                    ReceiverContext q_context = context1.Item1;
                    UpdateHostPacketReply? update_data = context1.Item2;
                    UpdateHostWorker worker;
                    lock (updateHostList)
                        worker = updateHostList.FirstOrDefault(r => r.Host.HostNumber == q_context.SystemHeader.Value.HostNumber.ToString());
                    if (worker == null)
                    {
                        // Replies from hosts outside the current batch are dropped, and nothing is
                        // logged.
                        return;
                    }
                    SaveSystemLog((int)SystemLogNameE.升级主机, "升级主机", string.Format("收到主机({0})升级回复命令，状态：{1}", worker.Host.RoomNumber, update_data.Value.Status), "收到命令", "RCU", q_context.RemoteEndPoint.Address.ToString(), worker.Host.SysHotel.ID);
                    // The status mapping is the same as below, but it is stored through
                    // HostRepository.SetUpgradeStatus with the flag false. This branch leaves the
                    // worker in the list.
                    if (worker.HostUpdate == null)
                    {
                        var _BarData = new BarData();
                        _BarData.HostID = worker.Host.ID;
                        switch (update_data.Value.Status)
                        {
                            case 0:
                                HostRepository.SetUpgradeStatus(worker.Host, 0, false);
                                _BarData.Upgrade_status = "升级就绪";
                                break;
                            case 1:
                                // A reply goes back to the host only for status 1, before the
                                // status is stored.
                                Reply(q_context);
                                HostRepository.SetUpgradeStatus(worker.Host, 1, false);
                                _BarData.Upgrade_status = "升级完成";
                                break;
                            default:
                                HostRepository.SetUpgradeStatus(worker.Host, 2, false);
                                _BarData.Upgrade_status = "升级失败";
                                break;
                        }
                        UploadCurrentVersionReceiver.UP_Grade_Json(worker.Host, _BarData);
                        return;
                    }
                    // The status row is loaded again here. If no row exists, one is created with
                    // status 0 before the reply's status is applied.
                    HostUpdateStatus hostUpdateStatus = HostUpdateStatusRepository.Get(worker.Host, worker.HostUpdate);
                    if (hostUpdateStatus == null)
                    {
                        hostUpdateStatus = new HostUpdateStatus();
                        hostUpdateStatus.Host = worker.Host;
                        hostUpdateStatus.HostUpdate = worker.HostUpdate;
                        hostUpdateStatus.PublishTime = DateTime.Now;
                        hostUpdateStatus.Status = 0;
                    }

                    var BarData = new BarData();
                    BarData.HostID = worker.Host.ID;
                    switch (update_data.Value.Status)
                    {
                        case 0:
                            hostUpdateStatus.Status = 0;
                            BarData.Upgrade_status = "升级就绪";
                            break;
                        case 1:
                            BarData.Upgrade_status = "升级完成";
                            Reply(q_context);
                            hostUpdateStatus.Status = 1;
                            // Status 1 and failures remove the worker from the list. Status 0
                            // keeps it, so the host's final reply still finds a match.
                            lock (updateHostList)
                                updateHostList.Remove(worker);
                            break;
                        default:
                            BarData.Upgrade_status = "升级失败";
                            hostUpdateStatus.Status = 2;
                            lock (updateHostList)
                                updateHostList.Remove(worker);
                            break;
                    }
                    //記錄更新狀態和更新版本
                    BarData.Upgrade_DateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    UploadCurrentVersionReceiver.UP_Grade_Json(worker.Host, BarData);
                    hostUpdateStatus.UpdatedTime = DateTime.Now;
                    // The row is saved last, after the progress data has gone to UP_Grade_Json.
                    HostUpdateStatusRepository.SaveOrUpdate(hostUpdateStatus);
                }, lstPackageData).ContinueWith(t => logger.Error("处理升级回复失败：" + t.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        /// <summary>
        /// 获取命令类型
        /// </summary>
        public override CommandType CommandType
        {
            get { return CommandType.TFTPUpdate; }
        }
        #endregion

        #region private methods

        /// <summary>
        /// 发送主机升级请求
        /// </summary>
        /// <param name="host"></param>
        /// <param name="updateFileMd5">升级文件的MD5码</param>
        /// <param name="blockNum">升级文件块数</param>
        /// <param name="fileType">升级文件类型</param>
        /// <param name="fileName">升级文件名称</param>
        private void SendUpdateRequest(Domain.Host host, string updateFileMd5, ushort blockNum, byte fileType, string fileName)
        {
            byte[] data = CreateUpdateRequestPacket(updateFileMd5, blockNum, fileType, fileName);
            // The request goes through Send, not SendAndPushCommandQueue as the other receivers'
            // command frames do.
            Send(data, host.HostNumber, host.MAC);
        }

        /// <summary>
        /// 创建升级请求数据包
        /// </summary>
        /// <param name="updateFileMd5">升级文件的MD5码</param>
        /// <param name="blockNum">升级文件块数</param>
        /// <param name="fileType">升级文件类型</param>
        /// <param name="fileName">升级文件名称</param>
        /// <returns></returns>
        private byte[] CreateUpdateRequestPacket(string updateFileMd5, ushort blockNum, byte fileType, string fileName)
        {
            SystemHeader systemHeader = CreateSystemHeader();
            int headerSize = StructConverter.SizeOf(systemHeader);
            //服务器IP
            byte[] ipBytes = IPAddress.Parse(MessageIP).GetAddressBytes();
            //tftp服务器端口
            byte[] port = BitConverter.GetBytes((ushort)TFTP_PORT);
            // Tools.MD5StringToUIntArray must return at least four values; each is written below
            // as 4 bytes.
            uint[] md5IntArray = Tools.MD5StringToUIntArray(updateFileMd5);
            // The file name is encoded with Encoding.Default, the system's default code page. It
            // is sent without a length prefix and followed by two zero bytes.
            byte[] state = Encoding.Default.GetBytes(fileName);
            using (MemoryStream ms = new MemoryStream())
            {
                // Body layout after the reserved header: IP (4 bytes for IPv4), port 2, MD5 16,
                // block count 2, file type 1, name, 2 zeros. With an IPv4 address and "/fw/a.bin"
                // (9 bytes), the body is 36 bytes.
                ms.Seek(headerSize, SeekOrigin.Begin);
                ms.Write(ipBytes, 0, ipBytes.Length);
                ms.Write(port, 0, port.Length);
                // BitConverter uses the machine's byte order for the port, the MD5 words and the
                // block count; this is little-endian on common .NET platforms.
                ms.Write(BitConverter.GetBytes(md5IntArray[0]), 0, 4);
                ms.Write(BitConverter.GetBytes(md5IntArray[1]), 0, 4);
                ms.Write(BitConverter.GetBytes(md5IntArray[2]), 0, 4);
                ms.Write(BitConverter.GetBytes(md5IntArray[3]), 0, 4);
                ms.Write(BitConverter.GetBytes(blockNum), 0, 2);
                ms.Write(new byte[] { (byte)fileType}, 0, 1);
                ms.Write(state, 0, state.Length);
                ms.Write(new byte[] { 0x00, 0x00 }, 0, 2);
                ms.Seek(0, SeekOrigin.Begin);
                // Here FrameLength is the whole frame including the header, measured after the
                // body is written; the seek does not change the stream length.
                systemHeader.FrameLength = (ushort)ms.Length;
                // The frame number is fixed at 0xFFFF for upgrade requests.
                systemHeader.FrameNo = 0xFFFF;
                byte[] header = StructConverter.StructToBytes(systemHeader);
                ms.Write(header, 0, header.Length);

                return ms.ToArray();
            }
        }

        /// <summary>
        /// 解析升级包回复数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        private UpdateHostPacketReply? DecodeUpdateHostPacketReply(byte[] data, int startIndex)
        {
            // BytesToStruct returns object. The as-cast gives null if that object is not an
            // UpdateHostPacketReply, and Process then does nothing.
            return StructConverter.BytesToStruct(data, startIndex, typeof(UpdateHostPacketReply)) as UpdateHostPacketReply?;
        }
        #endregion
    }

    /// <summary>
    /// 升级线程
    /// </summary>
    public class UpdateHostWorker
    {
        static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(UpdateHostWorker));
        private readonly int TFTP_PORT = Convert.ToInt16(ConfigurationManager.AppSettings["TFTPPort"]);//TFTP服务器监听端口号
        public HostUpdate HostUpdate;

        public string RemoteFile;
        public string LocalFile;
        /// <summary>
        /// Holds the host, the package and the file paths that Process and the log messages read.
        /// </summary>
        public UpdateHostWorker(Domain.Host host, HostUpdate hostUpdate, string tftpServer, string remoteFile, string localFile)
        {
            Host = host;
            HostUpdate = hostUpdate;
            RemoteFile = remoteFile;
            LocalFile = localFile;
        }

        /// <summary>
        /// Only logs the host and both file paths at error level; it transfers nothing itself.
        /// </summary>
        public void Update()
        {
            logger.Error(string.Format("酒店({0})客房({1})主机升级：RemoteFile:{2},LocalFile:{3}", Host.SysHotel.Code, Host.RoomNumber, RemoteFile, LocalFile));
        }

        /// <summary>
        /// 刷新升级完成进度
        /// </summary>
        /// <param name="remoteIP"></param>
        /// <param name="completedBlock"></param>
        /// <param name="totalBlock"></param>
        private void tftpClient_ReportCompletedProgress(string remoteIP, int completedBlock, int totalBlock)
        {
            // Progress keeps the last completed block count; totalBlock is only logged.
            Progress = completedBlock;
            logger.Error(string.Format("收到酒店({0})客房({1})主机升级总块数({2})", Host.SysHotel.Code, Host.RoomNumber, totalBlock));
        }

        public Domain.Host Host
        {
            get;
            private set;
        }

        public int Progress
        {
            get;
            private set;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
        }
    }
}
