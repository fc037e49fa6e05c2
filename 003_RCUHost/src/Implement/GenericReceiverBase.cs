/*
 * Serves as the shared base for packet handlers: each subclass names the CommandType it handles
 * and overrides Process, while the base supplies header construction, a frame counter, send
 * helpers and system logging. The repositories and the host server are injected through
 * properties, and assigning SysSettingRepository loads the multicast, message and FTP settings
 * over the field defaults. Outgoing headers take their FrameNo from one static counter, guarded by
 * one lock and shared by all derived types. Frames go either straight to an IPEndPoint or to an
 * endpoint string looked up in the Redis cache by host number and MAC. DealWwith is a static gate
 * that can reject room-state packets from hosts that have no entry in the memory cache.
 */
using System;
using System.Net;
using RCUHost.Protocols;
using log4net;
using Dao;
using RCUHost.TimingHelper;

namespace RCUHost.Implement
{
    /// <summary>
    /// 接收包处理
    /// </summary>
    public abstract class GenericReceiverBase : IReceiver
    {
        private static ILog logger = LogManager.GetLogger(typeof(GenericReceiverBase));
        //自增FrameNo用到的变量
        private static readonly object _locker = new object();
        /// <summary>
        /// Static, so one sequence is shared by every receiver instance and type; in this code it
        /// is changed only inside GetNextFrameNo's lock.
        /// </summary>
        protected static ushort frameNo = 0;
        /// <summary>
        /// 目前处理的命令类型
        /// </summary>
        public abstract CommandType CommandType { get; }

        private ISysSystemLogsRepository _sysSystemLogsRepository;

        public ISysSystemLogsRepository SysSystemLogsRepository
        {
            get { return _sysSystemLogsRepository; }
            set { _sysSystemLogsRepository = value; }
        }
        /// <summary>
        /// Host服务
        /// </summary>
        private IHostServer hostServer;
        public IHostServer HostServer
        {
            get { return hostServer; }
            set
            {
                hostServer = value;
            }
        }

        private ISysSettingRepository sysSettingRepository;
        public ISysSettingRepository SysSettingRepository
        {
            get { return sysSettingRepository; }
            set
            {
                sysSettingRepository = value;
                // Settings are read only at the moment of assignment, and later changes in the
                // store are not seen until the property is set again. If a conversion throws, the
                // fields assigned before it keep their new values and the rest keep their
                // defaults.
                multicastIP = SysSettingRepository.GetValue("MulticastIP").ToString();
                mulitcastPort = Convert.ToInt32(SysSettingRepository.GetValue("MulticastPort"));
                messageIP = SysSettingRepository.GetValue("MessageIP").ToString();
                messagePort = Convert.ToInt32(SysSettingRepository.GetValue("MessagePort"));
                ftpServer = SysSettingRepository.GetValue("FTPServer").ToString();
                ftpPort = Convert.ToUInt16(SysSettingRepository.GetValue("FTPPort"));
                ftpName = SysSettingRepository.GetValue("FTPName").ToString();
                ftpPassword = SysSettingRepository.GetValue("FTPPassword").ToString();
            }
        }
        /// <summary>
        /// These field defaults are what the getters return until SysSettingRepository is assigned.
        /// </summary>
        private string messageIP = "0.0.0.0";

        public string MessageIP
        {
            get { return messageIP; }
        }
        private int messagePort = 3389;

        public int MessagePort
        {
            get { return messagePort; }
        }
        private string multicastIP = "239.7.8.9";

        public string MulticastIP
        {
            get { return multicastIP; }
        }
        private int mulitcastPort = 3341;

        public int MulticastPort
        {
            get { return mulitcastPort; }
        }
        private string ftpServer = "203.0.113.10";

        public string FTPServer
        {
            get { return ftpServer; }
        }
        private ushort ftpPort = 21;

        public ushort FTPPort
        {
            get { return ftpPort; }
        }
        private string ftpName = "ftpuser";

        public string FTPName
        {
            get { return ftpName; }
        }
        private string ftpPassword = "<FTP_PASSWORD>";

        public string FTPPassword
        {
            get { return ftpPassword; }
        }

        /// <summary>
        /// 此处理类处理命令
        /// </summary>
        /// <param name="context">接收到的数据</param>
        public virtual void Process(ReceiverContext context) { }

        /// <summary>
        /// Returns true for every command type except SendRoomState. For a room-state packet it
        /// checks the memory cache for the host's time-intercept entry. If that entry is missing,
        /// it records the drop through LanJieData under type RoomStatusTimeOutDrop with the hotel
        /// code and returns false.
        /// </summary>
        public static bool DealWwith(ReceiverContext context){
            //如果酒店HostNnumber设备在RCU收到包之前超过了15秒没有上报状态，则返回false ， 

            string HostNumber = context.SystemHeader.Value.HostNumber.ToString();
            SystemHeader header = (SystemHeader)context.SystemHeader;
            string lan = context.RemoteEndPoint.ToString();
            //需要15秒收不到房态才判断离线 。 
            if (header.CmdType == (byte)CommandType.SendRoomState) 
            {
                // The key is the TimeIntercept prefix, an underscore, then the host number's
                // string form, so each host has its own cache entry.
                string TimeInterceptKey = CommonEntity.CacheKey.TimeIntercept + "_" + HostNumber;
                //获取主机时间截获状态。
                object timeIntercept = Common.MemoryCacheHelper.Get(TimeInterceptKey);
                if (timeIntercept == null)
                {
                    string hotelcode = context.SystemHeader.Value.HostNumber.ToHotelCode().
                        ToString();
                    string _type = "RoomStatusTimeOutDrop";
                    RCUHostCommon.tools.LanJieData(_type, hotelcode);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Increments and returns the shared counter under the lock, and wraps to 0 once the
        /// counter has reached short.MaxValue - 256 = 32511. A counter at 32510 returns 32511, and
        /// the next call returns 0. After startup the first value is 1, and all values stay within
        /// 0..32511.
        /// </summary>
        protected ushort GetNextFrameNo()
        {
            lock (_locker)
            {
                if (frameNo >= short.MaxValue - 256)
                {
                    frameNo = 0;
                }
                else
                {
                    frameNo++;
                }
                return frameNo;
            }
        }
        /// <summary>
        /// Forwards to the overridable hook. The `as` cast passes null when the sender is not a
        /// HostServer.
        /// </summary>
        private void hostServer_BeforeStart(object sender, EventArgs e)
        {
            HostServer_BeforeStart(sender as HostServer);
        }

        /// <summary>
        /// Forwards the same way as the before-start handler, with null for a sender that is not a
        /// HostServer.
        /// </summary>
        private void hostServer_AfterStart(object sender, EventArgs e)
        {
            HostServer_AfterStart(sender as HostServer);
        }
        

        /// <summary>
        /// Host服务启动前
        /// </summary>
        /// <param name="hostServer"></param>
        protected virtual void HostServer_BeforeStart(HostServer hostServer) { }
        /// <summary>
        /// Host服务启动后
        /// </summary>
        /// <param name="hostServer"></param>
        protected virtual void HostServer_AfterStart(HostServer hostServer) { }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="hostNumber">主机编号</param>
        /// <param name="mac">MAC地址</param>
        protected void Send(byte[] data, string hostNumber, string mac)
        {
            // The cache holds the endpoint as text in host:port form. The part before the first
            // colon becomes the address and the part after it the port. With no cached entry the
            // data is dropped without error, and a non-numeric port makes int.Parse throw.
            string endpoint = Common.CSRedisCacheHelper.Get<string>(hostNumber, mac);
            if (!string.IsNullOrEmpty(endpoint))
                HostServer.Send(data, endpoint.ToString().Split(':')[0], int.Parse(endpoint.ToString().Split(':')[1]));
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="endPoint">目标地址</param>
        protected void Send(byte[] data, IPEndPoint endPoint)
        {
            HostServer.Send(data, endPoint);
        }

        /// <summary>
        /// 发送数据并保存到命令队列
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="hostNumber">主机编号</param>
        /// <param name="mac">MAC地址</param>
        protected void SendAndPushCommandQueue(byte[] data, string hostNumber, string mac)
        {
            // Uses the same endpoint lookup as Send but hands the data to the host server's
            // queueing send. A missing entry means nothing is sent or queued.
            string endpoint = Common.CSRedisCacheHelper.Get<string>(hostNumber, mac);
            if (!string.IsNullOrEmpty(endpoint))
                HostServer.SendAndPushCommandQueue(data, endpoint.ToString().Split(':')[0], Convert.ToInt32(endpoint.ToString().Split(':')[1]));
        }

        /// <summary>
        /// 应答
        /// </summary>
        /// <param name="context"></param>
        protected void Reply(ReceiverContext context)
        {
            // The reply reuses the received header bytes as they are, so fields such as host
            // number and frame number echo the request. Only bytes 2 and 3 are overwritten, and
            // the two extra trailing bytes stay zero. context.Data must hold at least a full
            // header, or Array.Copy throws.
            int sizeCount = Common.StructConverter.SizeOf(context.SystemHeader);
            byte[] replyData = new byte[sizeCount + 2];
            Array.Copy(context.Data, replyData, sizeCount);
            replyData[2] = 17;
            replyData[3] = (byte)0;//命令正确执行
            Send(replyData, context.RemoteEndPoint);
        }
        /// <summary>
        /// 创建SystemHeader
        /// </summary>
        /// <returns></returns>
        protected SystemHeader CreateSystemHeader()
        {
            return CreateSystemHeader(0);
        }
        /// <summary>
        /// 创建SystemHeader
        /// </summary>
        /// <param name="dataLength">数据包的数据长度</param>
        /// <returns></returns>
        protected SystemHeader CreateSystemHeader(int dataLength)
        {
            // Uses the subclass's CommandType, so each receiver's outgoing headers carry its own
            // command.
            return CreateSystemHeader(CommandType, dataLength);
        }
        /// <summary>
        /// 创建SystemHeader
        /// </summary>
        /// <param name="commandType"></param>
        /// <param name="dataLength">数据包的数据长度</param>
        /// <returns></returns>
        protected SystemHeader CreateSystemHeader(CommandType commandType, int dataLength)
        {
            SystemHeader systemHeader = new SystemHeader();
            systemHeader.Signature = 0x55AA;
            // Frame length counts the header plus the payload, and the ushort cast truncates past
            // 65535. Callers that size the payload later, as RCULogReceiver does, overwrite this
            // field.
            systemHeader.FrameLength = (ushort)(Common.StructConverter.SizeOf(systemHeader) + dataLength);
            systemHeader.SystemID = new char[] { 'T', '3', 'S', 'A' };
            systemHeader.CmdType = (byte)commandType;
            // Each header built uses up one value from the shared counter.
            systemHeader.FrameNo = GetNextFrameNo();
            // All four HostNumber parts are 0xff rather than the numbers of one host.
            systemHeader.HostNumber = new Protocols.HostNumber() { NBuild = 0xff, NFloor = 0xff, NRoom = 0xff, NUnit = 0xff };
            return systemHeader;
        }
        /// <summary>
        /// 创建设备头
        /// </summary>
        /// <returns></returns>
        protected DeviceHeader CreateDeviceHeader()
        {
            // CmdType is stored in network byte order, so on a little-endian machine a command
            // value of 0x0012 becomes 0x1200. The room number is all 0xff, like the system
            // header's host number.
            return new DeviceHeader() { NodeAddr = 0, CmdType = (ushort)IPAddress.HostToNetworkOrder((short)CommandType), AskAck = 01, RoomNumber = new Protocols.HostNumber() { NBuild = 0xff, NFloor = 0xff, NRoom = 0xff, NUnit = 0xff } };
        }

        /// <summary>
        /// Fills a log row with ID 0 and the local current time, then saves it. Any exception,
        /// including one from an unassigned repository, is caught and logged, so a failed log write
        /// never reaches the caller.
        /// </summary>
        protected void SaveSystemLog(int authorityID, string action, string detail, string result, string account, string ip, int hotelID)
        {
            try
            {
                Domain.SysSystemLogs model = new Domain.SysSystemLogs();
                model.ID = 0;
                model.AuthorityID = authorityID;
                model.Action = action;
                model.Detail = detail;
                model.Result = result;
                model.Account = account;
                model.IP = ip;
                model.Time = DateTime.Now;
                model.HotelID = hotelID;

                SysSystemLogsRepository.Save(model);
            }
            catch (Exception ex)
            {
                logger.Error("保存操作日志失败：" + ex.ToString());
            }
        }
    }
}
