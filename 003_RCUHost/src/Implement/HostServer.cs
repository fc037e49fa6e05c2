/*
 * Runs a UDP server on port 3339 that takes binary device packets, checks their declared length
 * and system ID, drops filtered or blacklisted hosts, and writes every other packet as JSON into a
 * Redis stream. Five long-running loops read that stream as separate consumers of one group,
 * acknowledge and delete each entry, and pass it to ProcessData. ProcessData records the sender's
 * endpoint, acknowledges some commands, skips repeated status reports and publishes change events.
 * It then calls a registered receiver, clears a queued command by frame number, or starts
 * MyTaskAction for the QingQiuHuiFu, MenKa, BaoJingPower, AskRoomStatusUpdate and BTBPatrol
 * commands. Outgoing packets go through Send, which stamps a CRC into their last two bytes, and
 * VoiceRobotTrigger runs welcome and goodbye actions on background tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Collections;
using RCUHost.Protocols;
using RCUHost.Protocols.Receivers;
using Common;
using System.IO;
using Domain;
using Dao;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Newtonsoft.Json;
using CommonEntity;
using RestSharp;
using RCUHost.RCUHostCommon;
using log4net;
namespace RCUHost.Implement
{
    /// <summary>
    /// Lifecycle is Init or Start to bind the socket and start the stream consumers, and Destroy,
    /// Close or Dispose to release the socket. The repository properties must be assigned before
    /// packets arrive, because the processing paths use them without null checks.
    /// </summary>
    public class HostServer : IHostServer, IDisposable
    {
        private static ILog logger = LogManager.GetLogger(typeof(HostServer));
        #region field

        /// <summary>
        /// Null whenever the server is stopped. ReceiveCallback checks this field in its finally
        /// block to decide whether to start another receive. Send drops outgoing data without error
        /// while the field is null.
        /// </summary>
        private UdpClient udpClient;

        private object _lock = new object();

        /// <summary>
        /// Guards _customer in GetNextCustomer, so concurrent callbacks and consumer threads never
        /// see the same intermediate value.
        /// </summary>
        private object _lock2 = new object();

        /// <summary>
        /// Static, so the sequence is shared by every HostServer instance. GetNextCustomer keeps it
        /// in the range 0 to 16000000.
        /// </summary>
        private static long _customer = 0;

        /// <summary>
        /// Holds one receiver per CommandType. A later AddReceiver for the same type replaces the
        /// earlier one. ProcessData and MyTaskAction look receivers up here by the packet's command
        /// type.
        /// </summary>
        private ConcurrentDictionary<CommandType, IReceiver> receivers = new ConcurrentDictionary<CommandType, IReceiver>();

        /// <summary>
        /// Commands waiting for a reply. Entries leave the bag when a packet with the same frame
        /// number comes back (RemoveCommandDataFromCommandQueueByFrameNo), or once their ResendTime
        /// drops below 1 (CleanCommandQueue).
        /// </summary>
        private ConcurrentBag<CommandData> commandQueue = new ConcurrentBag<CommandData>();

        #endregion

        #region Init

        /// <summary>
        /// Used by VoiceRobotTrigger to fetch the token that the XiaoDuCUID branch needs. Without a
        /// token that branch does nothing.
        /// </summary>
        private ISysOauth2Repository _SysOauth2Repository;

        public ISysOauth2Repository SysOauth2Repository
        {
            get { return _SysOauth2Repository; }
            set { _SysOauth2Repository = value; }
        }

        /// <summary>
        /// Used by the BaoJingPower branch of MyTaskAction to load the host's modals when the Redis
        /// cache has no report list for the host.
        /// </summary>
        private IHostModalRepository _HostModalRepository;

        public IHostModalRepository HostModalRepository
        {
            get { return _HostModalRepository; }
            set { _HostModalRepository = value; }
        }
        /// <summary>
        /// One MQTT client per process, shared by every instance through the static client
        /// property.
        /// </summary>
        private static MqttClient _client;
        /// <summary>
        /// Name of the Redis stream that ReceiveCallback writes to (it repeats the same literal)
        /// and that StreamConsume reads from. Start deletes and recreates this stream's consumer
        /// group.
        /// </summary>
        public static string UDPAllDataKey = "All_UDPPackage_Data"; 
        /// <summary>
        /// Entry point for the hosting container. It only delegates to Start, which first closes
        /// any socket that is already open.
        /// </summary>
        public void Init()
        {
            Start();
        }

        public void Destroy()
        {
            Close();
        }

        /// <summary>
        /// A null receiver is ignored. Otherwise the receiver is stored under its own CommandType
        /// and replaces any receiver already registered for that type.
        /// </summary>
        public void AddReceiver(IReceiver receiver)
        {
            if (receiver != null)
            {
                receivers[receiver.CommandType] = receiver;
            }
        }

        /// <summary>
        /// Removes whatever receiver is stored under this receiver's CommandType, even if a
        /// different instance was registered there later.
        /// </summary>
        public void RemoveReceiver(IReceiver receiver)
        {

            if (receiver != null)
            {
                IReceiver r = null;
                receivers.TryRemove(receiver.CommandType, out r);
            }
        }


        #endregion


        /// <summary>
        /// 新UDP处理方式，消费消息、解析消息、发布消息
        /// </summary>
        public void StreamConsume(string group = "UDPData", string consumer = "Crics1", string task_key = "task1")
        {
            // Every exception outside the per-entry handler is swallowed, and the calling loop in
            // Start calls this method again at once, so a Redis outage turns into repeated fast
            // retries.
            try
            {
                var redis = CSRedisCacheHelper.redis1;
                // Reads at most 500 entries and blocks for at most 10 milliseconds. The ">" ID
                // asks for entries never delivered to any consumer of the group, so the five
                // consumer names started in Start split the stream between them instead of each
                // one seeing every entry.
                var data = redis.XReadGroup(group, consumer, 500, 10,
                new (string, string)[] {
                    (UDPAllDataKey, ">")
               });
                // The result is null when nothing arrived within the block time. The method then
                // returns, and the loop in Start calls it again.
                if (data != null)
                {
                    foreach (var dt in data)
                    {
                        // Each element pairs a stream name with its entries. Only UDPAllDataKey is
                        // requested, so this loop runs at most once per call.
                        var data_array = dt.Item2;
                        // The tag joins the task key and the batch size. For example, task2
                        // receiving 37 entries publishes "task2#37" before any entry of the batch
                        // is processed.
                        string task_tag = task_key + "#" + data_array.Count().ToString();
                        CSRedisCacheHelper.Publish("udp_package_consumer", task_tag);
                        foreach (var d in data_array)
                        {
                            try
                            {
                                var msgid = d.Item1;
                                // The entry's fields arrive as a flat name/value array, so index 1
                                // is the value of the first field. That value is the GaiXie JSON
                                // that ReceiveCallback serialised.
                                var mset = d.Item2[1];
                                var model = JsonConvert.DeserializeObject<GaiXie>(mset);
                                // The entry is acknowledged and deleted before ProcessData runs.
                                // It leaves both the group's pending list and the stream, so an
                                // exception in ProcessData is only logged and the entry is never
                                // delivered again. Deleting it also keeps the stream from growing
                                // with entries already handled.
                                redis.XAck(UDPAllDataKey, group, msgid);
                                redis.XDel(UDPAllDataKey, msgid);
                                ProcessData(model);
                            }
                            catch (Exception ex)
                            {
                                // Catching per entry keeps one undecodable or failing entry from
                                // abandoning the rest of the batch.
                                logger.Error("处理UDP数据出错：" + d.Item1, ex);
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {

            }
        }
            public void Start()
        {
            // Closing first lets Start run again without binding port 3339 twice. A second bind of
            // the same port would fail while the old socket is still open.
            Close();

            try
            {
                // Binds port 3339 on every local interface. A bind failure goes to the catch
                // below, which logs it and rethrows.
                udpClient = new UdpClient(3339);
                const uint IOC_IN = 0x80000000;
                const uint IOC_VENDOR = 0x18000000;
                // Builds the SIO_UDP_CONNRESET control code by combining the input flag, the
                // vendor flag and function number 12.
                const uint SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
                // On Windows, an ICMP port-unreachable caused by an earlier Send otherwise makes
                // the next receive on this socket fail with a connection reset. Passing false
                // switches that reporting off so the receive loop keeps working. Other platforms
                // skip the call.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    udpClient.Client.IOControl(unchecked((int)SIO_UDP_CONNRESET), new byte[] { Convert.ToByte(false) }, null);
                // Starts the asynchronous receive loop. Each ReceiveCallback starts the next
                // receive in its finally block, so exactly one receive is pending while the socket
                // is open.
                udpClient.BeginReceive(new AsyncCallback(ReceiveCallback), new UdpState(udpClient));
                logger.Error("Host Server启动成功，端口：3339");
                //初始化csredi的key与group
                CSRedisCacheHelper.redis1.Del(new string[] { UDPAllDataKey });
                // The Del just before this line removed the stream along with any consumer groups.
                // This recreates the "UDPData" group from ID "0", and the true flag creates the
                // stream if it is missing. Without the group, every XReadGroup in StreamConsume
                // would fail.
                CSRedisCacheHelper.redis1.XGroupCreate(UDPAllDataKey, "UDPData", "0", true);

                // Five long-running tasks, one per consumer name, each call StreamConsume in an
                // endless loop. LongRunning gives each loop its own thread instead of a pool
                // thread. Nothing stops these loops, so they keep running after Close.
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        
                        StreamConsume("UDPData", "Crics1", "task1");
                    }
                }, TaskCreationOptions.LongRunning);
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        StreamConsume("UDPData", "Crics2", "task2");
                    }
                }, TaskCreationOptions.LongRunning);
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        StreamConsume("UDPData", "Crics3", "task3");
                    }
                }, TaskCreationOptions.LongRunning);

                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        StreamConsume("UDPData", "Crics4", "task4");
                    }
                }, TaskCreationOptions.LongRunning);
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        StreamConsume("UDPData", "Crics5", "task5");
                    }
                }, TaskCreationOptions.LongRunning);


            }
            catch (Exception ex)
            {
                // On failure the socket is released before the exception is passed on, so a later
                // Start can bind the port again.
                logger.Error("Host Server启动失败，端口：3339");
                Close();
                throw ex;
            }
        }

        /// <summary>
        /// Setting the field to null is what ends the receive loop: the pending receive completes,
        /// EndReceive throws, the error is logged, and the finally block sees null and does not
        /// start another receive.
        /// </summary>
        public void Close()
        {
            if (udpClient != null)
            {
                udpClient.Close();
                udpClient = null;
            }

        }

        #region 测试测试

        /// <summary>
        /// Static accessor over _client, shared by StartMQTTClient, PublishMessage and the event
        /// handlers.
        /// </summary>
        public static MqttClient client { get => _client; set => _client = value; }





        /// <summary>
        /// 启动MQTT
        /// </summary>
        public static void StartMQTTClient()
        {
            // A new client is created only when there is none or the current one is disconnected.
            // It connects to a broker on the local machine with a fresh 32-hex-digit GUID as
            // client ID and subscribes to one topic at QoS 2. Connection errors are logged and not
            // rethrown.
            try
            {
                if (client == null || !(client.IsConnected))
                {
                    client = new MqttClient("127.0.0.1");
                    client.MqttMsgPublishReceived += client_MqttMsgPublishReceived;
                    client.ConnectionClosed += client_ConnectionClosed;
                    string clientId = System.Guid.NewGuid().ToString("N");
                    client.Connect(clientId);
                    client.Subscribe(new string[] { "/dordarel/mqtt/test" }, new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });
                    Console.ReadKey();
                }
            }
            catch (Exception ex)
            {
                logger.Error("MQTT连接失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 断开连接后回调触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void client_ConnectionClosed(object sender, EventArgs e)
        {
            bool isconnected = client.IsConnected;
        }

        /// <summary>
        /// 收到订阅后回调触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void client_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            // The payload is decoded as UTF-8 and written to the log; nothing else is done with
            // it.
            string message = System.Text.Encoding.UTF8.GetString(e.Message);
            logger.Error("收到了测试数据:" + message);
        }
        /// <summary>
        /// 然后只需要发消息
        /// </summary>
        /// <param name="message"></param>
        public static void PublishMessage(byte[] message)
        {
            // Every message goes to one fixed topic. When the client is missing or disconnected,
            // StartMQTTClient runs first and the publish follows without a second connection
            // check.
            string testtopic = "/dordarel/2024/registerinfo";
            if (client != null && client.IsConnected)
            {
                client.Publish(testtopic, message);
            }
            else
            {
                StartMQTTClient();
                client.Publish(testtopic, message);
            }
        }



        #endregion


        #region uDP Send

        /// <summary>
        /// All four public overloads end in the three-argument Send. The string overloads parse the
        /// IP with IPAddress.Parse, which throws FormatException on text that is not an address.
        /// </summary>
        public void Send(byte[] data, string ip, int port)
        {
            Send(data, new IPEndPoint(IPAddress.Parse(ip), port), false);
        }

        public void Send(byte[] data, IPEndPoint endPoint)
        {
            Send(data, endPoint, false);
        }

        public void SendAndPushCommandQueue(byte[] data, string ip, int port)
        {
            Send(data, new IPEndPoint(IPAddress.Parse(ip), port), true);
        }

        public void SendAndPushCommandQueue(byte[] data, IPEndPoint endPoint)
        {
            Send(data, endPoint, true);
        }


        /// <summary>
        /// The caller's array is modified in place: its last two bytes are overwritten with the
        /// CRC, so callers must leave two trailing bytes for it. The frame bytes read below need an
        /// array of at least 13 bytes.
        /// </summary>
        public void Send(byte[] data, IPEndPoint endPoint, bool needPushCommandQueue)
        {
            if (udpClient != null)
            {

                // The CRC covers every byte except the last two and is written low byte first. For
                // example, a CRC of 0x1234 puts 0x34 in the second-to-last byte and 0x12 in the
                // last.
                var crc = Common.Tools.CRC16(data, data.Length - 2);
                data[data.Length - 2] = Convert.ToByte(crc % 0x100);
                data[data.Length - 1] = Convert.ToByte((crc >> 8) & 0xff);

                // Bytes 11 and 12 are the pair turned into the statistics ID below.
                var framenolist = data.Skip(11).Take(2).ToArray();
                var a11 = framenolist[0];
                var a12 = framenolist[1];
                if (a11 == 255 && a12 == 255)
                {//为了临时测试门锁
                }
                // Formatting each byte as three digits and parsing it back gives the byte's own
                // value, so the ID is a11 + a12 * 256. For example, bytes 5 and 1 give "261".
                string idX = Convert.ToInt64(Convert.ToInt16(a11.ToString("000")) + Convert.ToInt16(a12.ToString("000")) * 256).ToString();

                #region 发送的总次数及分拣
                // Counted as "UDPPackage_TotalSendPackage", by hotel.
                tools.LanJieData("TotalSendPackage", idX);
                #endregion
                // A synchronous send of the whole array to the endpoint. The needPushCommandQueue
                // argument is not read on this path.
                udpClient.Send(data, data.Length, endPoint);
            }
        }

        /// <summary>
        /// Hands out sequence numbers for ReceiverContext under _lock2. The value counts up to
        /// 16000000 and is returned. The next call resets it to 0 and returns 0, then 1, 2 and so
        /// on.
        /// </summary>
        private long GetNextCustomer()
        {
            lock (_lock2)
            {
                if (_customer < 16000000)
                {
                    _customer++;
                }
                else
                {
                    _customer = 0;
                }

                return _customer;
            }
        }

        /// <summary>
        /// Read by VoiceRobotTrigger when the host is not in the memory cache.
        /// </summary>
        private IHostRepository _HostRepository;

        public IHostRepository HostRepository
        {
            get { return _HostRepository; }
            set { _HostRepository = value; }
        }

        private ISysHotelRepository _SysHotelRepository;

        public ISysHotelRepository SysHotelRepository
        {
            get { return _SysHotelRepository; }
            set { _SysHotelRepository = value; }
        }

        /// <summary>
        /// Runs on an I/O completion thread for every datagram. It only validates, counts, applies
        /// quick filters and writes accepted packets to the Redis stream. All heavier processing
        /// happens later in ProcessData on the stream consumer threads.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            //接收数据
            //此方法为异步调用udp，实现方式采用微软的APM
            UdpState udpState = ar.AsyncState as UdpState;
            try
            {
                // A placeholder endpoint; EndReceive replaces it with the sender's address and
                // port.
                IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                // After Close this throws. The outer catch logs the exception, and the finally
                // block then does not start another receive.
                var data = udpState.UdpClient.EndReceive(ar, ref remoteEndPoint);//获取数据

                #region 接收的总次数统计
                // A zero-length datagram skips all processing and is not counted, but the finally
                // block still starts the next receive.
                if (data.Length > 0)
                {
                    Interlocked.Increment(ref YUANZI_TongJi.TotalReceiveCount);
                    ReceiverContext context = new ReceiverContext(data, remoteEndPoint, GetNextCustomer());
                    var v = context.Data.Length;
                    // Bytes 2 and 3 carry the packet length, read little-endian, and must equal
                    // the received size. For example, a 30-byte packet must carry 0x1E, 0x00
                    // there. A mismatch counts as an error packet.
                    if (v < 3 || v != BitConverter.ToInt16(context.Data, 2))
                    {
                        Interlocked.Increment(ref YUANZI_TongJi.TotalErrorPackageReceiveCount);
                        // A return inside the try still runs the finally block, so a rejected
                        // packet never stops the receive loop.
                        return;
                    }
                    context.SystemHeader = DecodeSystemHeader(context.Data);
                    if (context.SystemHeader != null)
                    {
                        var systemID = new string(context.SystemHeader.Value.SystemID);
                        // Packets whose system ID differs from the literal (case ignored) count as
                        // errors and are not queued.
                        if (!string.Equals(systemID, "T3SA", StringComparison.OrdinalIgnoreCase))
                        {
                            Interlocked.Increment(ref YUANZI_TongJi.TotalErrorPackageReceiveCount);
                            return;
                        }
                        try
                        {
                            #region 投喘数据
                            SystemHeader header = context.SystemHeader.Value;
                            string cacheKey = CacheKey.TouChuanKey;
                            string hostNumber = context.SystemHeader.Value.HostNumber.ToString();
                            // A non-empty value in the TouChuanKey hash for this host number
                            // enables forwarding. Only TouChuanDataReport packets are then
                            // published as hex text on a per-host MQTT topic. The packet continues
                            // through the normal checks either way.
                            var vv = CSRedisCacheHelper.HMGet<string>(1, cacheKey, hostNumber);
                            if (!string.IsNullOrEmpty(vv[0]))
                            {

                                string text_my = Common.Tools.ByteToString(context.Data);
                                if (header.CmdType == (int)CommandType.TouChuanDataReport)
                                {
                                    BLWMQTT.MQTTPublishData("dordarel/touchuan/report/" + hostNumber, text_my);
                                }

                            }
                            #endregion

                            #region 无线控制器取电报告和小静更新报告不进行后续处理
                            // TakeCardReport and UpgradeReport packets stop here. The else branch
                            // further down counts them as error packets.
                            if (header.CmdType != (int)CommandType.TakeCardReport && header.CmdType != (int)CommandType.UpgradeReport)
                            {

                                var HostNumberB = context.SystemHeader.Value.HostNumber;
                                string hotelCode = HostNumberB.ToHotelCode().ToString();
                                string HostNumberOnly = HostNumberB.ToString();
                                string mykey = CacheKey.TimeIntercept + "_" + HostNumberOnly;

                                string mykey1 = CacheKey.SyncTimeIntercept + "_" + HostNumberOnly;
                                // While the memory cache holds the PoolOverFlowKey entry for this
                                // host, its RoomStatusUpdate packets are counted as errors and
                                // dropped.
                                if (header.CmdType == (int)CommandType.RoomStatusUpdate)
                                {
                                    string boxnumberkey = RoomStatusReceiver.PoolOverFlowKey + "_" + HostNumberOnly;
                                    var tt = Common.MemoryCacheHelper.Get(boxnumberkey);
                                    if (tt != null) { Interlocked.Increment(ref YUANZI_TongJi.TotalErrorPackageReceiveCount); return; }
                                }

                                #region 0E 01步骤监控

                                // Counts every packet that passes the checks above. The value is
                                // copied into the monitoring record as EveryMessageId.
                                Interlocked.Increment(ref StepTongJi.EveryMessageIDNo);
                                if (header.CmdType == (byte)CommandType.RoomStatusUpdate || header.CmdType == (byte)CommandType.Upgrade)
                                {
                                    Interlocked.Increment(ref StepTongJi.LookDataCounter);
                                    Interlocked.Increment(ref StepTongJi.Every_0E_01_MessageID);
                                    // Only RoomStatusUpdate and Upgrade packets advance
                                    // LookDataCounter. The packet that brings it to 500 is traced
                                    // and the counter is reset to 0 afterwards, so roughly every
                                    // 500th such packet gets a monitoring record.
                                    if (StepTongJi.LookDataCounter == 500)
                                    {
                                        // The new MessageID and the IsMonitor flag make the
                                        // StepTongJi.SendInfo calls made with this context carry a
                                        // trace ID.
                                        context.MessageID = Guid.NewGuid().ToString("N");
                                        context.IsMonitor = true;
                                        #region 统计

                                        ThreadPool.GetMaxThreads(out int maxWorkerThreads, out int maxCompletionPortThreads);
                                        ThreadPool.GetAvailableThreads(out int availableWorkerThreads, out int availableCompletionPortThreads);
                                        // Threads in use are the maximum minus the available
                                        // count, computed separately for worker and I/O completion
                                        // threads.
                                        int usedWorkerThreads = maxWorkerThreads - availableWorkerThreads;
                                        int usedCompletionPortThreads = maxCompletionPortThreads - availableCompletionPortThreads;

                                        int minWorkerThreads = 0;
                                        int minCompletionPortThreads = 0;
                                        ThreadPool.GetMinThreads(out minWorkerThreads, out minCompletionPortThreads);


                                        int currentThreadId = Thread.CurrentThread.ManagedThreadId;
                                        string workerThreadInfo = $"工作线程{currentThreadId}: 最小={minWorkerThreads}, 最大={maxWorkerThreads}, 可用={availableWorkerThreads}, 使用中={usedWorkerThreads}," +
                                            $"IO线程: 最小={minCompletionPortThreads}, 最大={maxCompletionPortThreads}, 可用={availableCompletionPortThreads}, 使用中={usedCompletionPortThreads}";
                                        StepTongJi.SendInfo(0.1, workerThreadInfo, context.MessageID, context.IsMonitor);
                                        #endregion

                                        string myinfo = $"HostNUMBER:{HostNumberOnly},端点:{context.RemoteEndPoint.ToString()}";
                                        StepTongJi.SendInfo(0.2, myinfo, context.MessageID, context.IsMonitor);
                                        StepInfo info = new StepInfo();
                                        info.Step = 1;
                                        info.MessageId = context.MessageID;
                                        info.StepDescription = "进入UDPCallBack";
                                        // The trigger time is formatted to microseconds so records
                                        // from consecutive steps can be ordered.
                                        var t0 = Common.CPUData.GetNowPrecise();
                                        var mytime = t0.ToString("yyyy-MM-dd HH:mm:ss.ffffff");//记录触发时间
                                        info.TriggerTime = mytime;
                                        info.Content = context.Data;
                                        info.EveryMessageId = StepTongJi.EveryMessageIDNo;
                                        info.Monitor_0E_01 = StepTongJi.Every_0E_01_MessageID;
                                        info.HotelCode = hotelCode;
                                        info.HostNumber = HostNumberOnly;
                                        string message = JsonConvert.SerializeObject(info);
                                        // The serialised StepInfo is published on the
                                        // "redis-roomstatus-monitor" channel.
                                        Common.CSRedisCacheHelper.Publish("redis-roomstatus-monitor", message);
                                        Interlocked.Exchange(ref StepTongJi.LookDataCounter, 0);
                                    }
                                }

                                #endregion

                                // The ProtectReport marker expires after
                                // DataTongJi.LostPackage_Interval seconds, so its presence shows
                                // that a report arrived within that window.
                                if (header.CmdType == (byte)CommandType.ProtectReport)//探测时间
                                {
                                    MemoryCacheHelper.Set(mykey1, 1, DateTimeOffset.Now.AddSeconds(DataTongJi.LostPackage_Interval));
                                }
                                // The heartbeat marker expires after 50 seconds, so its presence
                                // shows that this host sent a heartbeat within the last 50
                                // seconds.
                                if (header.CmdType == (byte)CommandType.HeartBeat)//探测时间
                                {
                                    MemoryCacheHelper.Set(mykey, 1, DateTimeOffset.Now.AddSeconds(50));
                                }
                                if (header.CmdType == (byte)CommandType.Upgrade)
                                {
                                    string Upgrade_UpdateSQL = "Upgrade_UpdateSQL_" + HostNumberB;
                                    var vppp = Common.MemoryCacheHelper.Get(Upgrade_UpdateSQL);
                                    if (vppp == null)
                                    {
                                    }

                                }


                                #region 黑名单拦截,其余写入Stream

                                string interceptKey = "Intercept";
                                ConcurrentBag<string> blockList = null;
                                // BlockLowerMachineList is keyed by hotel code. A hotel that is
                                // missing is not filtered. A hotel listed with host numbers blocks
                                // only those hosts. A hotel listed with a null or empty list
                                // blocks all of its hosts.
                                bool isBlockedHotel = DataTongJi.BlockLowerMachineList.TryGetValue(hotelCode, out blockList);
                                if (isBlockedHotel)
                                {
                                    if (blockList != null && blockList.Count > 0)
                                    {
                                        // The bag is copied to a list before Contains. The match
                                        // is against the host number's string form.
                                        if (blockList.ToList().Contains(HostNumberB.ToString()))
                                        {
                                            // Blocked RoomStatusUpdate packets also go to
                                            // tools.LanJieData under "StatusFilter", besides the
                                            // general "Intercept" key that every blocked packet
                                            // uses.
                                            if (header.CmdType == (int)CommandType.RoomStatusUpdate)
                                            {
                                                string filterKey = "StatusFilter";
                                                tools.LanJieData(filterKey, hotelCode);
                                            }
                                            LanJieData(interceptKey, hotelCode);
                                            StepTongJi.SendInfo(1.01, "进入黑名单,不再有后续处理", context.MessageID, context.IsMonitor);
                                        }
                                        else
                                        {
                                            // The raw bytes travel together with the sender as
                                            // "address:port" text. ProcessData splits that text
                                            // back into an IPEndPoint.
                                            string udpJson = JsonConvert.SerializeObject(new GaiXie() { Data = data, IPEndPoint = remoteEndPoint.ToString() });
                                            Common.CSRedisCacheHelper.StreamAdd(1, "All_UDPPackage_Data", udpJson);
                                        }
                                    }
                                    else
                                    {
                                        // A hotel listed with a null or empty host list: every
                                        // host of that hotel is blocked.
                                        if (header.CmdType == (int)CommandType.RoomStatusUpdate)
                                        {
                                            string filterKey = "StatusFilter";
                                            tools.LanJieData(filterKey, hotelCode);
                                        }
                                        LanJieData(interceptKey, hotelCode);
                                        StepTongJi.SendInfo(1.01, "进入黑名单，不再有后续处理", context.MessageID, context.IsMonitor);
                                    }
                                }
                                else
                                {
                                    // A hotel that is not listed: the packet is queued
                                    // unconditionally.
                                    string udpJson = JsonConvert.SerializeObject(new GaiXie() { Data = data, IPEndPoint = remoteEndPoint.ToString() });
                                    Common.CSRedisCacheHelper.StreamAdd(1, "All_UDPPackage_Data", udpJson);
                                }

                                #endregion
                            }
                            else
                            {
                                // This branch handles TakeCardReport and UpgradeReport, counting
                                // them as error packets.
                                Interlocked.Increment(ref YUANZI_TongJi.TotalErrorPackageReceiveCount);
                                return;
                            }
                            #endregion
                        }
                        catch (Exception ex) { logger.Error("统计Error:" + ex.Message); }
                    }
                    else
                    {
                        // A header that could not be decoded also counts as an error packet.
                        Interlocked.Increment(ref YUANZI_TongJi.TotalErrorPackageReceiveCount);
                        return;
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // EndReceive failures land here, including the one raised after Close, together
                // with anything else thrown outside the inner catch.
                logger.Error(String.Format("接收数据失败：{0}", ex.ToString()));

            }
            finally
            {
                try
                {
                    // Another receive starts only while the field still holds a socket, so Close
                    // ends the loop after the current callback. Errors while starting the receive
                    // are swallowed.
                    if (udpClient != null)
                    {
                        //继续接收其他客户端发送到此端口的数据
                        udpState.UdpClient.BeginReceive(new AsyncCallback(ReceiveCallback), new UdpState(udpClient));

                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Static wrapper so this class and callers outside it can pass a statistics key and a
        /// hotel code to tools.LanJieData.
        /// </summary>
        public static void LanJieData(string Key11, string hotelCode)
        {
            tools.LanJieData(Key11, hotelCode);
        }
        /// <summary>
        /// Reads a room-status payload in this order: six fixed bytes, a list of air-conditioner
        /// records, then a list of device records. An exception in the fixed or air section returns
        /// null. An exception in the device section keeps the devices read so far.
        /// </summary>
        public static Status NewStatusParse(Stream stream)
        {
            try
            {
                var status = new Status();
                using (var reader = new BinaryReader(stream))
                {
                    #region AllSysTemStatus
                    // The fixed part is six bytes: a lock flag, the card type, a door flag, a
                    // little-endian UInt16 quantity and one temperature byte.
                    status.SysLock = reader.ReadBoolean();
                    status.CardType = reader.ReadByte();
                    status.Door = reader.ReadBoolean();
                    status.ElecQty = reader.ReadUInt16();
                    status.HostTemp = reader.ReadByte();
                    #endregion

                    #region Air

                    // A count byte is followed by 14-byte records: an air number and 13 setting
                    // bytes. A repeated air number reuses the same entry, so its later record
                    // wins.
                    var airconditionCount = reader.ReadByte();
                    for (int i = 0; i < airconditionCount; i++)
                    {
                        var airno = reader.ReadByte();
                        if (!status.AirConditions.ContainsKey(airno))
                        {
                            status.AirConditions[airno] = new AirConditionStatus();
                        }

                        status.AirConditions[airno].AirNo = airno;
                        // The current and setting temperatures are read as signed bytes, so values
                        // of 128 and above become negative.
                        status.AirConditions[airno].CurrentTemp = reader.ReadSByte();
                        status.AirConditions[airno].SettingTemp = reader.ReadSByte();
                        status.AirConditions[airno].OnOff = reader.ReadBoolean();
                        status.AirConditions[airno].Speed = reader.ReadByte();
                        status.AirConditions[airno].Mode = reader.ReadByte();
                        status.AirConditions[airno].Valve = reader.ReadByte();
                        status.AirConditions[airno].CompensatoryTemp = reader.ReadByte();
                        status.AirConditions[airno].KeepTemp = reader.ReadByte();
                        status.AirConditions[airno].ColdHotMode = reader.ReadByte();
                        status.AirConditions[airno].DeadTemp = reader.ReadByte();
                        status.AirConditions[airno].HotDevition = reader.ReadByte();
                        status.AirConditions[airno].ColdDevition = reader.ReadByte();
                    }

                    #endregion

                    #region Device

                    // A count byte is followed by 6-byte records: a 4-byte address and a
                    // little-endian UInt16 status. ProcessData looks up keys such as "004000001"
                    // in the dictionary filled here.
                    var devicecount = reader.ReadByte();
                    // position1 tracks the end of the last complete record. The catch rewinds the
                    // stream to it, and the status returned holds only the records completed
                    // before the failure.
                    var position1 = reader.BaseStream.Position;
                    try
                    {
                        for (int i = 0; i < devicecount; i++)
                        {
                            var address_byte = reader.ReadBytes(4);
                            var StatusReceiver = reader.ReadUInt16();

                            var address = new DeviceAddress(address_byte).ToString();
                            if (!status.Devices.ContainsKey(address))
                            {
                                status.Devices[address] = new Device();
                            }
                            status.Devices[address].Address = address;
                            status.Devices[address].StatusReceiver = StatusReceiver;
                            position1 = reader.BaseStream.Position;
                        }
                    }
                    catch (Exception ex)
                    {
                        reader.BaseStream.Position = position1;
                    }
                    #endregion
                    // Leaving the using block disposes the BinaryReader, which also closes the
                    // stream the caller passed in.
                    return status;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// The acknowledgement is the incoming header plus two bytes for the CRC. Bytes 2 and 3 are
        /// the length field that ReceiveCallback checks, set to 0x11 (17), which equals header size
        /// plus 2 when the header is 15 bytes (ProcessData skips 15 header bytes for the Upgrade
        /// payload).
        /// </summary>
        public void Reply(ReceiverContext context, byte[] framenolist)
        {
            var systemHeaderLength = StructConverter.SizeOf(context.SystemHeader);
            var reply = new byte[systemHeaderLength + 2];
            Array.Copy(context.Data, reply, systemHeaderLength);
            reply[2] = (byte)0x11;
            reply[3] = 0;
            // Bytes 9 and 10 get the frame number bytes passed in, so the reply carries the
            // request's frame number. Send then fills the last two bytes with the CRC, and the
            // reply does not go into commandQueue.
            reply[9] = framenolist[0];
            reply[10] = framenolist[1];
            Send(reply, context.RemoteEndPoint);
        }

        /// <summary>
        /// Like Reply, but the content is appended after the two trailing bytes and the length
        /// field is set to 18. With the one-byte content that MyTaskAction passes, the packet is
        /// header plus 3 bytes, 18 for a 15-byte header. Send overwrites the final two of those
        /// bytes with the CRC.
        /// </summary>
        protected void ReplyWithContent(ReceiverContext context, byte[] content, byte[] framenolist)
        {
            var systemHeaderLength = StructConverter.SizeOf(context.SystemHeader);
            var reply = new byte[systemHeaderLength + 2];
            Array.Copy(context.Data, reply, systemHeaderLength);
            reply[2] = (byte)18;
            reply[3] = 0;
            reply[9] = framenolist[0];
            reply[10] = framenolist[1];
            var newReplyList = reply.ToList();
            newReplyList.AddRange(content);//+2位校验
            var newReply = newReplyList.ToArray();
            Send(newReply, context.RemoteEndPoint);
        }




        #region LableInfo

        /// <summary>
        /// 发送欢迎词/欢送词-小度、天猫相关,发布订阅
        /// </summary>
        /// <param name="flag1">1代表欢迎，0代表断电重置-欢送词</param>
        /// <param name="hotelcode1">酒店编码</param>
        /// <param name="HostNumberOnly1">HostNumber</param>
        private void VoiceRobotTrigger(int flag1, string hotelcode1, string HostNumberOnly1)
        {
            // The whole lookup runs on a background task, so the MenKa handling in MyTaskAction
            // does not wait for the database or the HTTP calls. The arguments travel as task state
            // in a Tuple.
            var tup1 = new Tuple<int, string, string>(flag1, hotelcode1, HostNumberOnly1);
            Task.Factory.StartNew((state1) =>
            {
                var tup = (Tuple<int, string, string>)state1;
                int flag = tup.Item1;
                string hotelcode = tup.Item2;
                string HostNumberOnly = tup.Item3;

                #region 获取基本信息缓存
                Domain.Host ob = null;
                string key11 = CacheKey.HostInfo_Key_HostNumber + "_" + HostNumberOnly;
                // The host comes from the memory cache by host number. On a miss it is loaded from
                // HostRepository and stored with a sliding expiration, so hosts looked up often
                // stay cached.
                var outdata = Common.MemoryCacheHelper.Get(key11);
                if (outdata != null)
                {
                    ob = outdata as Domain.Host;
                }
                else
                {
                    Domain.Host datax = HostRepository.GetByHostNumber(HostNumberOnly, "");
                    Common.MemoryCacheHelper.SlideSet(key11, datax);
                    ob = datax;
                }
                #endregion

                // A host that cannot be found triggers nothing.
                if (ob != null)
                {
                    string RoomNumber = ob.RoomNumber;//房间号
                    string XiaoDuMac = ob.XiaoDuCUID;//更改-小度Key
                    string TianMaoCUID = ob.TianMaoCUID;//更改-天猫Key
                    string WelcomeSpeech = ob.SysHotel.WelcomeSpeech;//欢迎词
                    string GoodbyeSpeech = ob.SysHotel.GoodbyeSpeech;//欢送词
                    bool IsPowerOffResetXiaoDu = ob.SysHotel.IsPowerOffResetXiaoDu;//是否断电重置
                    // The XiaoDuCUID branch needs both a non-empty ID list and a token from
                    // SysOauth2Repository. The TianMaoCUID branch below runs independently of it.
                    if (!string.IsNullOrEmpty(XiaoDuMac))
                    {
                        var xiaodutoken = SysOauth2Repository.GetXiaoDuToken();
                        if (!string.IsNullOrEmpty(xiaodutoken))
                        {
                            // A flag of 1 sends the welcome speech, and only when one is
                            // configured. A flag of 0 sends a reset if IsPowerOffResetXiaoDu is
                            // set, and otherwise the goodbye speech if one is configured. Other
                            // flag values do nothing.
                            if (flag == 1 && !string.IsNullOrEmpty(WelcomeSpeech))
                            {
                                var tup2 = new Tuple<string, string, string, string, string>(xiaodutoken, XiaoDuMac, WelcomeSpeech, hotelcode, RoomNumber);
                                Task.Factory.StartNew((state) =>
                                {
                                    var data = state as Tuple<string, string, string, string, string>;
                                    var token = data.Item1;
                                    // The IDs are comma-separated and each one gets its own call
                                    // and log record. For example, "a,b" calls UploadWebhook
                                    // twice.
                                    var MacList = data.Item2.Split(',');
                                    var speech = data.Item3;
                                    var code = data.Item4;
                                    var room = data.Item5;
                                    foreach (var m in MacList)
                                    {
                                        XiaoDuOperation.UploadWebhook(token, m, speech, code, room);

                                        #region 发布准守3.2.5数据到中间件LOG
                                        // Each action also publishes an Interface3Log on the
                                        // InvokeHttpInterface channel, with the device class, ID
                                        // and action type serialised as the request data.
                                        Interface3Log add = new Interface3Log();
                                        add.HotelCode = code;
                                        add.RoomNumber = room;
                                        add.TriggerTime = DateTime.Now;
                                        add.CommandType = ChangLiangValue.XiaoDu;
                                        WelcomeAction action = new WelcomeAction();
                                        action.VoiceDeviceClass = "小度";
                                        action.CUID = m;
                                        action.CommandType = "欢迎词";
                                        add.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(action) };
                                        string message = JsonConvert.SerializeObject(add);
                                        CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, message);
                                        #endregion

                                    }

                                }, tup2);
                            }
                            else if (flag == 0)
                            {
                                if (IsPowerOffResetXiaoDu)
                                {
                                    var tup2 = new Tuple<string, string, string, string, string>(xiaodutoken, XiaoDuMac, WelcomeSpeech, hotelcode, RoomNumber);
                                    Task.Factory.StartNew((state) =>
                                    {
                                        var data = state as Tuple<string, string, string, string, string>;
                                        var token = data.Item1;
                                        var MacList = data.Item2.Split(',');
                                        var code = data.Item4;
                                        var room = data.Item5;
                                        foreach (var m in MacList)
                                        {
                                            // The reset path sends a method "reset" request
                                            // instead of a speech.
                                            XiaoDuOperation.PostWebRequestToXiaoDu(token, m, new XiaoDuParamJson { method = "reset" }, code, room);
                                            #region 发布准守3.2.5数据到中间件LOG
                                            Interface3Log add = new Interface3Log();
                                            add.HotelCode = code;
                                            add.RoomNumber = room;
                                            add.TriggerTime = DateTime.Now;
                                            add.CommandType = ChangLiangValue.XiaoDu;
                                            WelcomeAction action = new WelcomeAction();
                                            action.VoiceDeviceClass = "小度";
                                            action.CUID = m;
                                            action.CommandType = "断电重置";
                                            add.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(action) };
                                            string message = JsonConvert.SerializeObject(add);
                                            CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, message);
                                            #endregion
                                        }
                                    }, tup2);
                                }
                                else if (!string.IsNullOrEmpty(GoodbyeSpeech))
                                {
                                    var tup2 = new Tuple<string, string, string, string, string>(xiaodutoken, XiaoDuMac, GoodbyeSpeech, hotelcode, RoomNumber);
                                    Task.Factory.StartNew((state) =>
                                    {
                                        var data = state as Tuple<string, string, string, string, string>;
                                        var token = data.Item1;
                                        var MacList = data.Item2.Split(',');
                                        var speech = data.Item3;
                                        var code = data.Item4;
                                        var room = data.Item5;
                                        foreach (var m in MacList)
                                        {
                                            XiaoDuOperation.UploadWebhook(token, m, speech, code, room);
                                            #region 发布准守3.2.5数据到中间件LOG
                                            Interface3Log add = new Interface3Log();
                                            add.HotelCode = code;
                                            add.RoomNumber = room;
                                            add.TriggerTime = DateTime.Now;
                                            add.CommandType = ChangLiangValue.XiaoDu;
                                            WelcomeAction action = new WelcomeAction();
                                            action.VoiceDeviceClass = "小度";
                                            action.CUID = m;
                                            action.CommandType = "欢送词";
                                            add.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(action) };
                                            string message = JsonConvert.SerializeObject(add);
                                            CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, message);
                                            #endregion
                                        }
                                    }, tup2);
                                }
                            }
                        }

                    }
                    // This branch does not need the token. Both branches can fire for the same
                    // event when a host has both ID lists.
                    if (!string.IsNullOrEmpty(TianMaoCUID))
                    {
                        if (flag == 1 && !string.IsNullOrEmpty(WelcomeSpeech))
                        {
                            var tup2 = new Tuple<string, string, string, string>(TianMaoCUID, WelcomeSpeech, hotelcode, RoomNumber);
                            Task.Factory.StartNew((state) =>
                            {
                                var data = state as Tuple<string, string, string, string>;

                                var cuids = data.Item1;
                                var MacList = cuids.Split(',');
                                var speech = data.Item2;
                                var code = data.Item3;
                                var room = data.Item4;
                                foreach (var m in MacList)
                                {
                                    // Each comma-separated entry must have the form play&cust. For
                                    // example, "p1&c1,p2&c2" posts twice, with playCUID
                                    // p1/custCUID c1 and then p2/c2. An entry without '&' throws
                                    // inside this task.
                                    TianMaoOperation.PostWebRequestToTianMao("PushWelcome", JsonConvert.SerializeObject(new { playCUID = m.Split('&')[0], custCUID = m.Split('&')[1], text = speech }), code, room);
                                    #region 发布准守3.2.5数据到中间件LOG
                                    Interface3Log add = new Interface3Log();
                                    add.HotelCode = code;
                                    add.RoomNumber = room;
                                    add.TriggerTime = DateTime.Now;
                                    add.CommandType = ChangLiangValue.TianMao;
                                    WelcomeAction action = new WelcomeAction();
                                    action.VoiceDeviceClass = "天猫";
                                    action.CUID = m;
                                    action.CommandType = "欢迎词";
                                    add.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(action) };
                                    string message = JsonConvert.SerializeObject(add);
                                    CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, message);
                                    #endregion
                                }
                            }, tup2);
                        }
                        else if (flag == 0)
                        {
                            // The same IsPowerOffResetXiaoDu setting decides between the
                            // "CheckoutWithAK" action (no text) and the goodbye speech for this
                            // branch as well.
                            if (IsPowerOffResetXiaoDu)
                            {
                                var tup2 = new Tuple<string, string, string, string>(TianMaoCUID, WelcomeSpeech, hotelcode, RoomNumber);
                                Task.Factory.StartNew((state) =>
                                {
                                    var data = state as Tuple<string, string, string, string>;

                                    var cuids = data.Item1;
                                    var MacList = cuids.Split(',');
                                    var code = data.Item3;
                                    var room = data.Item4;
                                    foreach (var m in MacList)
                                    {
                                        TianMaoOperation.PostWebRequestToTianMao("CheckoutWithAK", JsonConvert.SerializeObject(new { playCUID = m.Split('&')[0], custCUID = m.Split('&')[1] }), code, room);
                                        #region 发布准守3.2.5数据到中间件LOG
                                        Interface3Log add = new Interface3Log();
                                        add.HotelCode = code;
                                        add.RoomNumber = room;
                                        add.TriggerTime = DateTime.Now;
                                        add.CommandType = ChangLiangValue.TianMao;
                                        WelcomeAction action = new WelcomeAction();
                                        action.VoiceDeviceClass = "天猫";
                                        action.CUID = m;
                                        action.CommandType = "断电重置";
                                        add.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(action) };
                                        string message = JsonConvert.SerializeObject(add);
                                        CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, message);
                                        #endregion
                                    }
                                }, tup2);
                            }
                            else if (!string.IsNullOrEmpty(GoodbyeSpeech))
                            {
                                var tup2 = new Tuple<string, string, string, string>(TianMaoCUID, GoodbyeSpeech, hotelcode, RoomNumber);
                                Task.Factory.StartNew((state) =>
                                {
                                    var data = state as Tuple<string, string, string, string>;

                                    var cuids = data.Item1;
                                    var MacList = cuids.Split(',');
                                    var speech = data.Item2;
                                    var code = data.Item3;
                                    var room = data.Item4;
                                    foreach (var m in MacList)
                                    {
                                        // Goodbye reuses the "PushWelcome" action and only swaps
                                        // the text for GoodbyeSpeech.
                                        TianMaoOperation.PostWebRequestToTianMao("PushWelcome", JsonConvert.SerializeObject(new { playCUID = m.Split('&')[0], custCUID = m.Split('&')[1], text = speech }), code, room);
                                        #region 发布准守3.2.5数据到中间件LOG
                                        Interface3Log add = new Interface3Log();
                                        add.HotelCode = code;
                                        add.RoomNumber = room;
                                        add.TriggerTime = DateTime.Now;
                                        add.CommandType = ChangLiangValue.TianMao;
                                        WelcomeAction action = new WelcomeAction();
                                        action.VoiceDeviceClass = "天猫";
                                        action.CUID = m;
                                        action.CommandType = "欢送词";
                                        add.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(action) };
                                        string message = JsonConvert.SerializeObject(add);
                                        CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, message);
                                        #endregion
                                    }
                                }, tup2);
                            }
                        }
                    }

                }


            }, tup1);

        }

        #endregion
        /// <summary>
        /// Runs on a stream consumer thread for each queued packet. In order it records where the
        /// host was last seen, acknowledges some commands, filters repeated status and Upgrade
        /// payloads, publishes take-card and service changes, may drop a packet for the
        /// lost-package count, tallies per-command statistics, and finally dispatches.
        /// </summary>
        private void ProcessData(GaiXie gga)
        {
            // The endpoint text is split at ':' into address and port, which expects exactly one
            // colon as in "address:port" for IPv4.
            var v = gga.IPEndPoint.Split(':');
            var port3 = int.Parse(v[1]);
            IPEndPoint iPEndPoint = new IPEndPoint(System.Net.IPAddress.Parse(v[0]), port3);
            // A fresh context is built here, so the MessageID and IsMonitor values set in
            // ReceiveCallback are not carried into this processing.
            ReceiverContext context = new ReceiverContext(gga.Data, iPEndPoint, GetNextCustomer());//内部解析数据
            context.SystemHeader = DecodeSystemHeader(context.Data);
            var cmdType = context.SystemHeader.Value.CmdType;
            var frameno = context.SystemHeader.Value.FrameNo;
            // The frame number bytes come from BitConverter in machine byte order and are echoed
            // into every reply sent for this packet.
            var framenolist = System.BitConverter.GetBytes(frameno);
            var mac1 = context.RemoteEndPoint.ToString();
            var HostNNN = context.SystemHeader.Value.HostNumber.ToString();
            var hotelCode = context.SystemHeader.Value.HostNumber.ToHotelCode().ToString();
            var hotelCode1 = hotelCode;
            var EndPoint1 = context.RemoteEndPoint.ToString();



            #region 处理上下线
            bool FlagOnLine = false;
            var FlagKey = context.SystemHeader.Value.HostNumber.ToString();
            var cachedata = Common.CSRedisCacheHelper.Get<string>(FlagKey);
            //判断状态机是否变化
            if (string.IsNullOrEmpty(cachedata))
            {
                FlagOnLine = true;
            }
            var XXcd = new OnOffLineData()
            {
                HostNumber = FlagKey,
                HotelCode = hotelCode,
                CurrentStatus = "on",
                CurrentTime = DateTime.Now,
                EndPoint = context.RemoteEndPoint.ToString()
            };


            string mac = context.RemoteEndPoint.ToString();
            // The Redis key is the bare host number and the value is the latest "address:port". It
            // is overwritten on every packet, so it always points at the host's most recent
            // sender.
            Common.CSRedisCacheHelper.Set<string>(context.SystemHeader.Value.HostNumber.ToString(), context.RemoteEndPoint.Address.ToString() + ":" + context.RemoteEndPoint.Port.ToString());
            #region RCUOnLine状态

            string keyasr = context.SystemHeader.Value.HostNumber.ToString();
            RCUOnLineExtra dfvba = new RCUOnLineExtra();
            dfvba.CurrentDateTime = DateTime.Now;
            dfvba.HotelCode = hotelCode;
            // The entry is replaced rather than updated, so CurrentDateTime reflects the latest
            // packet from this host.
            if (!DataTongJi.ONLINERCU.ContainsKey(keyasr))
            {
                DataTongJi.ONLINERCU.TryAdd(keyasr, dfvba);
            }
            else
            {
                RCUOnLineExtra dfvbadfg;
                DataTongJi.ONLINERCU.TryRemove(keyasr, out dfvbadfg);
                DataTongJi.ONLINERCU.TryAdd(keyasr, dfvba);
            }

            #endregion

            #endregion

            #region 处理前拦截
            // These three command types are acknowledged before any filtering, so a packet dropped
            // later as a repeat has still been answered.
            if (cmdType == (byte)CommandType.RoomStatusUpdate || cmdType == (byte)CommandType.Upgrade || cmdType == (byte)CommandType.BTBPatrol)
            {
                StepTongJi.SendInfo(1.1, "0E 01指令回复开始", context.MessageID, context.IsMonitor);
                Reply(context, framenolist);//RCU主动发送的指令需要做回复
                StepTongJi.SendInfo(1.2, "0E 01指令回复结束", context.MessageID, context.IsMonitor);
            }
            #endregion


            #region 获取有效指令，进入队列处理

            byte[] receiveData = context.Data;
            int headerSize = StructConverter.SizeOf(context.SystemHeader);
            // Payload length excludes the header and the two CRC bytes. For example, a 40-byte
            // packet with a 15-byte header has 23 payload bytes. An empty payload skips the whole
            // take-card block.
            int systemDataLen = context.Data.Length - headerSize - 2;
            var key_4567 = HostNNN;
            #region 取电数据上报
            try
            {
                if (systemDataLen > 0)
                {
                    // These five commands are handed to MyTaskAction on a separate task.
                    // ProcessData does not wait and still runs statistics and dispatch for them
                    // below.
                    if (cmdType == (int)CommandType.AskRoomStatusUpdate || cmdType == (int)CommandType.QingQiuHuiFu || cmdType == (int)CommandType.BaoJingPower || cmdType == (int)CommandType.MenKa || cmdType == (int)CommandType.BTBPatrol)
                    {
                        NewXieYi(context, hotelCode, HostNNN, framenolist, cmdType, EndPoint1);
                    }
                    else
                    {
                        // While the Upgrade_UpdateSQL_ memory entry exists for this host, no
                        // repeat check is done for Upgrade packets.
                        if (cmdType == (int)CommandType.Upgrade)
                        {
                            string Upgrade_UpdateSQL = "Upgrade_UpdateSQL_" + key_4567;
                            var vppp = Common.MemoryCacheHelper.Get(Upgrade_UpdateSQL);
                            if (vppp == null)
                            {
                                var totallength = context.Data.Length;
                                // The compared payload is everything after the first 15 bytes
                                // except the CRC.
                                var vvvccc = context.Data.Skip(15).Take(totallength - 15 - 2).ToArray();
                                var haoq = CacheKey.AllReadyDealWith01_Prefix + "_" + key_4567;
                                var cvant = Common.MemoryCacheHelper.Get(haoq);
                                if (cvant != null)
                                {
                                    byte[] cvant1 = cvant as byte[];
                                    // An identical payload goes to tools.LanJieData under
                                    // SameStatus01 and processing stops, skipping statistics and
                                    // dispatch. The acknowledgement has already been sent. The
                                    // cached payload is read here but not written by this method.
                                    if (vvvccc.SequenceEqual(cvant1))
                                    {
                                        tools.LanJieData(HostServer.SameStatus01, hotelCode);
                                        return;
                                    }
                                }
                            }
                        }
                        if (cmdType == (int)CommandType.RoomStatusUpdate)
                        {
                            // The MemoryStream wraps just the payload slice of the packet buffer
                            // without copying it.
                            using (MemoryStream stream = new MemoryStream(context.Data, headerSize, systemDataLen))
                            {
                                var status = NewStatusParse(stream);
                                if (status != null)
                                {

                                    var mydevive = status.Devices;

                                    Device deviceZ = null;
                                    // "004000001" is the device whose status drives the take-card
                                    // cache and change events.
                                    mydevive.TryGetValue("004000001", out deviceZ);
                                    if (deviceZ != null)
                                    {
                                        // Convert.ToByte throws for statuses above 255. The catch
                                        // below logs it and skips the rest of the block, including
                                        // the repeat check.
                                        var qupdianstatus = Convert.ToByte(deviceZ.StatusReceiver);
                                        var quzk_key111 = CacheKey.TakeCardOnLine + "_" + key_4567;
                                        //取电在线缓存
                                        DataTongJi.MTakeCardData aaadd111 = new DataTongJi.MTakeCardData();
                                        aaadd111.HostNUMBER = key_4567;
                                        aaadd111.HotelCode = hotelCode;
                                        aaadd111.Status = qupdianstatus;
                                        aaadd111.LastUpdateTime = DateTime.Now;
                                        var quzk111 = CSRedisCacheHelper.Get_Partition<DataTongJi.MTakeCardData>(quzk_key111, 5);
                                        if (quzk111 != null)
                                        {
                                            // A change event is published only on a transition
                                            // between 1 and 2, or when there is no cached record
                                            // yet. Other transitions, such as 0 to 1, only update
                                            // the cache.
                                            if (quzk111.Status == 1 && qupdianstatus == 2)
                                            {
                                                var jsonvv = JsonConvert.SerializeObject(aaadd111);
                                                CSRedisCacheHelper.Publish("redis-takecard_change", jsonvv);
                                            }
                                            if (quzk111.Status == 2 && qupdianstatus == 1)
                                            {
                                                var jsonvv = JsonConvert.SerializeObject(aaadd111);
                                                CSRedisCacheHelper.Publish("redis-takecard_change", jsonvv);
                                            }
                                        }
                                        else
                                        {
                                            var jsonvv = JsonConvert.SerializeObject(aaadd111);
                                            CSRedisCacheHelper.Publish("redis-takecard_change", jsonvv);
                                        }

                                        // The new record is stored after the comparison, so the
                                        // next packet is compared against this one.
                                        CSRedisCacheHelper.Set_Partition<DataTongJi.MTakeCardData>(quzk_key111, aaadd111, 5);
                                        //设备类型总数
                                        if (DataTongJi.TakeCardOnLine.ContainsKey(key_4567))
                                        {
                                            DataTongJi.MTakeCardData aaadd123 = null;
                                            DataTongJi.TakeCardOnLine.TryRemove(key_4567, out aaadd123);
                                            DataTongJi.TakeCardOnLine.TryAdd(key_4567, aaadd111);
                                        }
                                        else
                                        {
                                            DataTongJi.TakeCardOnLine.TryAdd(key_4567, aaadd111);
                                        }
                                    }
                                    if (status.Devices.Count > 0)
                                    {
                                        foreach (var jj in status.Devices)
                                        {
                                            var addrr = jj.Key;
                                            var statuss = jj.Value;
                                            // The other devices whose address starts with "004000"
                                            // each get their own cached record. A change event is
                                            // published when their status differs from the cached
                                            // value or when no record exists.
                                            if (jj.Key.StartsWith("004000") && !(jj.Key.Equals("004000001")))
                                            {
                                                DataTongJi.OtherServiceInfo infoinstance = new DataTongJi.OtherServiceInfo();
                                                infoinstance.HotelCode = hotelCode;
                                                infoinstance.HostNumber = key_4567;
                                                infoinstance.LastUpdateTime = DateTime.Now;
                                                infoinstance.StatusReceiver = jj.Value.StatusReceiver;
                                                infoinstance.Address = jj.Value.Address;
                                                var fqwfc = CacheKey.ServiceInfoOther + "_" + key_4567 + "_" + jj.Key;
                                                var muucez = CSRedisCacheHelper.Get_Partition<DataTongJi.OtherServiceInfo>(fqwfc, 5);
                                                if (muucez != null)
                                                {
                                                    var xfcwq = muucez.StatusReceiver;//{服务}发生了变化
                                                    if (xfcwq != jj.Value.StatusReceiver)
                                                    {
                                                        var jsonvv = JsonConvert.SerializeObject(infoinstance);
                                                        CSRedisCacheHelper.Publish("redis-serviceinfo_change", jsonvv);
                                                    }
                                                }
                                                else
                                                {
                                                    var jsonvv = JsonConvert.SerializeObject(infoinstance);
                                                    CSRedisCacheHelper.Publish("redis-serviceinfo_change", jsonvv);
                                                }
                                                CSRedisCacheHelper.Set_Partition<DataTongJi.OtherServiceInfo>(fqwfc, infoinstance, 5);
                                            }
                                        }
                                    }

                                    if (status.Devices.Count > 0)
                                    {
                                        try
                                        {
                                            // The signature is all addresses in ordinal order,
                                            // then all statuses formatted with at least two
                                            // digits. For example, {"004000002": 1, "001000001":
                                            // 3} gives "001000001004000002" + "0301".
                                            var mientON = status.Devices.OrderBy(A => A.Key);
                                            string[] sortedAddressesx = mientON.Select(A => A.Key).ToArray();
                                            string[] sortedStr = mientON.Select(A => A.Value.StatusReceiver.ToString("00")).ToArray();
                                            if (sortedAddressesx.Length > 0 && sortedStr.Length > 0)
                                            {
                                                string aJointResult = string.Join("", sortedAddressesx);
                                                string StatusJointResult = string.Join("", sortedStr);
                                                string IsSameKeyY = aJointResult + StatusJointResult;
                                                var key = CacheKey.AllReadyDealWith0E_Prefix + "_" + key_4567;
                                                var vvss = Common.MemoryCacheHelper.Get(key);
                                                // A signature equal to the memory-cached one goes to
                                                // tools.LanJieData under SameStatus0E and processing
                                                // stops before statistics and dispatch. This method
                                                // only reads that cache entry.
                                                if (vvss != null)
                                                {
                                                    var jsonvv = vvss.ToString();
                                                    if (jsonvv.Equals(IsSameKeyY))
                                                    {
                                                        tools.LanJieData(HostServer.SameStatus0E, hotelCode);
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex1)
            {
                logger.Error("取电数据上报出问题了：" + ex1.Message);
                logger.Error("取电数据上报出问题了：" + ex1.StackTrace);
            }


            #endregion


            if (cmdType != (int)CommandType.HeartBeat || cmdType != 3)
            {
                // With DefineLostPackage at zero this step is off. Otherwise, the packet that
                // brings RecordLostPackage up to DefineLostPackage resets the counter, is tallied
                // under "AllocateUDPLostPackage" overall and per hotel, and is dropped. For
                // example, with 100 every hundredth packet is dropped.
                if (DataTongJi.DefineLostPackage != 0)
                {
                    Interlocked.Increment(ref DataTongJi.RecordLostPackage);
                    if (DataTongJi.RecordLostPackage == DataTongJi.DefineLostPackage)
                    {
                        Interlocked.Exchange(ref DataTongJi.RecordLostPackage, 0);
                        string totalcount = "AllocateUDPLostPackage";
                        UDPPackageCount sd = null;
                        DataTongJi.TotalCount.TryGetValue(totalcount, out sd);
                        if (sd != null)
                        {
                            var fq = sd.FenLei;
                            // Count is a plain field, so it is increased under a lock on the
                            // record. The per-hotel counts use AddOrUpdate instead.
                            lock (sd) { sd.Count = sd.Count + 1; }
                            fq.AddOrUpdate(hotelCode, 1, (k, n) => n + 1);
                        }
                        else
                        {
                            UDPPackageCount sd1 = new UDPPackageCount();
                            sd1.Count = 1;
                            ConcurrentDictionary<string, long> fq = new ConcurrentDictionary<string, long>();
                            fq.TryAdd(hotelCode, 1);
                            sd1.FenLei = fq;
                            DataTongJi.TotalCount.TryAdd(totalcount, sd1);
                        }
                        return;
                    }
                }
            }

            string Key = "StatusPass";
            #region 分类按酒店统计
            // Packets that reach this point are tallied under "StatusPass" when they are
            // RoomStatusUpdate, and under their command name in every case.
            if (context.SystemHeader.Value.CmdType == (int)CommandType.RoomStatusUpdate)
            {
                //状态通过数量统计
                tools.LanJieData(Key, hotelCode);


            }
            var bb = (CommandType)context.SystemHeader.Value.CmdType;
            // The enum name is the statistics key. A command byte with no enum member yields its
            // number as text.
            var aa = bb.ToString();
            //0614分流
            LanJieData(aa, hotelCode);
            #endregion


            StepTongJi.SendInfo(2, "UDPCallBack执行完,即将分配Task", context.MessageID, context.IsMonitor);
            // Heartbeats are handled inline on the consumer thread instead of on a new task.
            if (cmdType == (int)CommandType.HeartBeat)
            {
                // Frame numbers above 32767 (high bit set) go to the HeartBeat receiver. Lower
                // ones are treated as replies and clear the queued command with the same frame
                // number.
                if (context.SystemHeader.Value.FrameNo > 32767)
                {
                    // A HeartBeat receiver must be registered: the dictionary indexer throws
                    // KeyNotFoundException otherwise, and StreamConsume's per-entry catch logs it.
                    var receiver = receivers[(CommandType)context.SystemHeader.Value.CmdType];//获取指令接收器
                    if (receiver != null)
                    {
                        (receiver as HeartReceiver).Process(context);
                    }
                }
                else
                {
                    RemoveCommandDataFromCommandQueueByFrameNo(context.SystemHeader.Value.FrameNo);
                }
            }
            else
            {
                // Every other command is handled on its own task, with the context passed as
                // state.
                Task.Factory.StartNew((State) =>
                {
                    ReceiverContext taskContext = State as ReceiverContext;
                    StepTongJi.SendInfo(3, "Task分配成功，即将开始执行", taskContext.MessageID, taskContext.IsMonitor);
                    if (cmdType == (int)CommandType.BTBPatrol)
                    {
                        // BTBPatrol always goes to its receiver, whatever its frame number.
                        var receiverQ = receivers[CommandType.BTBPatrol];
                        if (receiverQ != null)
                        {
                            (receiverQ as GenericReceiverBase).Process(taskContext);
                        }
                    }
                    else if (taskContext.SystemHeader.Value.FrameNo > 32767 || taskContext.SystemHeader.Value.CmdType == (int)CommandType.ThreeF || taskContext.SystemHeader.Value.CmdType == (int)CommandType.RegisterResetReport || taskContext.SystemHeader.Value.CmdType == (int)CommandType.GaoJing_NoUser)
                    {
                        // Frames above 32767, and the ThreeF, RegisterResetReport and
                        // GaoJing_NoUser commands at any frame number, go to their receiver. Types
                        // with no registered receiver are ignored.
                        if (receivers.ContainsKey((CommandType)taskContext.SystemHeader.Value.CmdType))
                        {
                            var receiver = receivers[(CommandType)taskContext.SystemHeader.Value.CmdType];//获取指令接收器
                            if (receiver != null)
                            {
                                (receiver as GenericReceiverBase).Process(taskContext);
                            }
                        }
                    }
                    else
                    {
                        // Any other packet counts as a reply and removes queued commands with its
                        // frame number.
                        RemoveCommandDataFromCommandQueueByFrameNo(taskContext.SystemHeader.Value.FrameNo);
                    }

                    StepTongJi.SendInfo(6, "Task执行完,即将切换下一个Task", taskContext.MessageID, taskContext.IsMonitor);
                    #region test
                    // When CPU samples exist, their average is sent as a step-0 record for this
                    // context.
                    var testbag = DataTongJi.CPU_Data;
                    if (testbag.Count > 0)
                    {
                        double testavg = testbag.Average();
                        StepTongJi.SendInfo(0, testavg.ToString(), taskContext.MessageID, taskContext.IsMonitor);
                    }
                    #endregion
                }, context);//将本次context接收的数据通过Property压入队列

            }
            #endregion

        }



        private void NewXieYi(ReceiverContext context_1, string hotelCode_1, string HostNNN_1, byte[] framenolist_1, byte cmdType_1, string EndPoint_1)
        {
            // The six arguments are packed into one Tuple so that MyTaskAction can run as a task
            // with a single state object.
            var tup1 = new Tuple<ReceiverContext, string, string, byte[], byte, string>(context_1, hotelCode_1, HostNNN_1, framenolist_1, cmdType_1, EndPoint_1);
            Task.Factory.StartNew(MyTaskAction, tup1);
        }

        /// <summary>
        /// 空调状态解析
        /// </summary>
        private static void KongTiaoReport(ushort StatusReceiver, out int status, out int temperature, out int mode, out int fanspeed, out int currenttemp)
        {
            // Unpacks a 16-bit air-conditioner word. After the byte reversal, bits 0–4 hold the
            // current temperature, bits 5–9 the set temperature, bit 15 on/off, bits 13–14 the
            // mode and bits 11–12 the fan speed. Mode and fan speed stay 0 when both of their bits
            // are clear.
            mode = 0;
            fanspeed = 0;
            status = 0;
            byte[] statusBytes = BitConverter.GetBytes(StatusReceiver);
            // On a little-endian host the reversal puts the high byte first, so BitArray indexes
            // 0–7 are the high byte (lowest bit first) and 8–15 the low byte.
            statusBytes = statusBytes.Reverse().ToArray();
            BitArray bits = new BitArray(statusBytes);
            BitArray settingBits = new BitArray(5);
            BitArray currentBits = new BitArray(5);
            // The set temperature spans both bytes: the top three bits of the first byte and the
            // low two bits of the second.
            settingBits[0] = bits[5];
            settingBits[1] = bits[6];
            settingBits[2] = bits[7];
            settingBits[3] = bits[8];
            settingBits[4] = bits[9];
            currentBits[0] = bits[0];
            currentBits[1] = bits[1];
            currentBits[2] = bits[2];
            currentBits[3] = bits[3];
            currentBits[4] = bits[4];
            // BitArray.CopyTo fills an int from its lowest bit up, so each 5-bit slice becomes a
            // value from 0 to 31.
            int[] settingValue = new int[1];
            int[] currentValue = new int[1];
            settingBits.CopyTo(settingValue, 0);
            currentBits.CopyTo(currentValue, 0);
            temperature = settingValue[0];
            currenttemp = currentValue[0];
            // A set bit 15 reports status 1 and a clear bit reports 2.
            if (bits[15])
            {
                status = 1;
            }
            else
            {
                status = 2;
            }
            // Each pair is read as a 2-bit number: the low bit alone gives 1, the high bit alone
            // gives 2, both give 3. For example, the word from the bytes 0x58 0xAB, as passed by
            // MyTaskAction, decodes to current 24, set 26, status 1, mode 1 and fan speed 1.
            bool modeHigh = bits[14];
            bool modeLow = bits[13];
            bool fanHigh = bits[12];
            bool fanLow = bits[11];
            if (modeLow && !modeHigh)
            {
                mode = 1;
            }
            else if (!modeLow && modeHigh)
            {
                mode = 2;
            }
            else if (modeLow && modeHigh)
            {
                mode = 3;
            }
            if (fanLow && !fanHigh)
            {
                fanspeed = 1;
            }
            else if (!fanLow && fanHigh)
            {
                fanspeed = 2;
            }
            else if (fanLow && fanHigh)
            {
                fanspeed = 3;
            }
        }


        /// <summary>
        /// Runs on a background task for the five commands that ProcessData passes to NewXieYi.
        /// Each command has its own block below. A command can send a reply, publish the packet as
        /// hex on a Redis channel and update cached modal status.
        /// </summary>
        private void MyTaskAction(object state)
        {
            var tup = state as Tuple<ReceiverContext, string, string, byte[], byte, string>;
            var context = tup.Item1;
            var hotelCode = tup.Item2;
            var HostNNN = tup.Item3;
            var framenolist = tup.Item4;
            var cmdType = tup.Item5;
            var EndPoint1 = tup.Item6;
            // One zero byte of reply content for ReplyWithContent.
            byte[] framenolist1 = new byte[1];
            #region 状态救援指令
            // QingQiuHuiFu is answered, then published as hex with host and hotel details on
            // "redis-rcu-restart".
            if (cmdType == (int)CommandType.QingQiuHuiFu)
            {
                ReplyWithContent(context, framenolist1, framenolist);
                var posta = context.Data;
                int headern = StructConverter.SizeOf(context.SystemHeader);
                int systemDataLener = context.Data.Length - headern - 2;
                var SystemBegin4 = posta.Skip(headern).ToArray();
                var ModalId4 = SystemBegin4.Take(20);
                var ResultID4 = SystemBegin4.Skip(20).Take(1);
                var test4 = new NewVersionHexData()
                {
                    CmdType = (byte)CommandType.QingQiuHuiFu,
                    HotelCode = hotelCode,
                    HostNumber = HostNNN,
                    RemoteEndPoint = EndPoint1,
                    CurrentTime = DateTime.Now,
                    HexData = Common.Tools.ByteToString(context.Data)
                };
                string message = JsonConvert.SerializeObject(test4);
                CSRedisCacheHelper.Publish("redis-rcu-restart", message);

            }
            #endregion

            #region  门卡状态上报
            // MenKa is answered, then the first payload byte drives everything else.
            // ElementAtOrDefault returns 0 when the payload is shorter.
            if (cmdType == (int)CommandType.MenKa)
            {
                ReplyWithContent(context, framenolist1, framenolist);
                var posta = context.Data;
                int headern = StructConverter.SizeOf(context.SystemHeader);
                int systemDataLener = context.Data.Length - headern - 2;
                var SystemBegin = posta.Skip(headern).ToArray();
                var msg1 = SystemBegin.ElementAtOrDefault(0);
                var msg2 = SystemBegin.ElementAtOrDefault(1);
                var msg3 = SystemBegin.ElementAtOrDefault(2);
                var msg4 = SystemBegin.ElementAtOrDefault(3);
                // InsertCard.Pull starts the welcome actions (flag 1) and InsertCard.Push the
                // goodbye or reset actions (flag 0).
                if (msg1 == (int)InsertCard.Pull)
                {
                    VoiceRobotTrigger(1, hotelCode, HostNNN);//发送准门口欢迎词
                }
                else if (msg1 == (int)InsertCard.Push)
                {
                    VoiceRobotTrigger(0, hotelCode, HostNNN);//发送门口离开词
                }
                var test4 = new NewVersionHexData()
                {
                    CmdType = (byte)CommandType.MenKa,
                    HotelCode = hotelCode,
                    HostNumber = HostNNN,
                    RemoteEndPoint = EndPoint1,
                    CurrentTime = DateTime.Now,
                    HexData = Common.Tools.ByteToString(context.Data)
                };
                string message = JsonConvert.SerializeObject(test4);
                CSRedisCacheHelper.Publish("redis-rcu-card_action", message);


                #region 更新取电状态缓存
                var key_hostid = CacheKey.HostId_HostNumber;
                var vv = Common.CSRedisCacheHelper.HMGet<string>(5, key_hostid, HostNNN);
                string hostid = vv[0];
                // The cached status of device 004000001 is set to 1 for Pull and 2 for Push, but
                // only when the host ID is known and a cache entry already exists. No entry is
                // created here.
                if (!string.IsNullOrEmpty(hostid))
                {
                    string modalKey = CacheKey.HostModalStatus_Prefix + "_" + hostid + "_004000001";
                    var modalCache = CSRedisCacheHelper.Get_Partition<HostModal_Cache>(modalKey, 2);
                    if (modalCache != null)
                    {
                        if (msg1 == (int)InsertCard.Pull)
                        {
                            modalCache.Status = 1;
                        }
                        else if (msg1 == (int)InsertCard.Push)
                        {
                            modalCache.Status = 2;
                        }
                        CSRedisCacheHelper.Set_Partition<HostModal_Cache>(modalKey, modalCache, 2);
                    }
                }
                #endregion
            }
            #endregion

            #region 巡检上报
            if (cmdType == (int)CommandType.BTBPatrol)
            {
                string hexData = Common.Tools.ByteToString(context.Data);
                var test4 = new NewVersionHexData()
                {
                    CmdType = (byte)CommandType.BTBPatrol,
                    HotelCode = hotelCode,
                    HostNumber = HostNNN,
                    RemoteEndPoint = EndPoint1,
                    CurrentTime = DateTime.Now,
                    HexData = Common.Tools.ByteToString(context.Data)
                };
            }
            #endregion

            #region 能耗定时上报
            // BaoJingPower is answered, published as raw hex, then parsed into a power report with
            // the current state of the host's reporting modals.
            if (cmdType == (int)CommandType.BaoJingPower)
            {
                ReplyWithContent(context, framenolist1, framenolist);
                var posta = context.Data;
                int headern = StructConverter.SizeOf(context.SystemHeader);
                int systemDataLener = context.Data.Length - headern - 2;
                string hexData = Common.Tools.ByteToString(context.Data);
                // The raw hex is published before parsing, so subscribers get it even when the
                // parsing below fails.
                CSRedisCacheHelper.Publish("redis-baojing-powerdata", hexData);
                try
                {
                    var test4 = new NewVersionHexData()
                    {
                        CmdType = (byte)CommandType.BaoJingPower,
                        HotelCode = hotelCode,
                        HostNumber = HostNNN,
                        RemoteEndPoint = EndPoint1,
                        CurrentTime = DateTime.Now,
                        HexData = hexData
                    };
                    // A missing hash field yields null. With no host ID the database load, the
                    // service-bit updates and the air updates are all skipped, but power records
                    // are still published.
                    string hostid = Common.CSRedisCacheHelper.HMGet<string>(5, CacheKey.HostId_HostNumber, HostNNN)[0];
                    string roomNumber = Common.CSRedisCacheHelper.HMGet<string>(5, CacheKey.RoomNumber_HostNumber, HostNNN)[0];

                    #region 需上报的回路
                    List<DingShiReportDate> reportModals = new List<DingShiReportDate>();
                    var cachedModals = CSRedisCacheHelper.Get_Partition<List<DingShiReportDate>>(CacheKey.DingShiReportData + "_" + hostid, 3);
                    if (cachedModals != null)
                    {
                        reportModals = cachedModals;
                    }
                    else if (!string.IsNullOrEmpty(hostid))
                    {
                        // The static lock lets only one thread at a time load modals from the
                        // database, across all instances.
                        lock (oo)
                        {
                            var hostModals = HostModalRepository.LoadByHostID(int.Parse(hostid));
                            // Only modals flagged IsUploadBaoJing are reported, ordered by
                            // address.
                            var uploadModals = hostModals.Where(r => r.Modal.IsUploadBaoJing).OrderBy(r => r.Modal.ModalAddress);
                            List<DingShiReportDate> loadedModals = new List<DingShiReportDate>();
                            foreach (var hostModal in uploadModals)
                            {
                                DingShiReportDate modalItem = new DingShiReportDate();
                                modalItem.HostID = hostModal.HostID;
                                modalItem.Address = hostModal.Modal.ModalAddress;
                                modalItem.DeviceType = hostModal.Modal.Type.ToString();
                                loadedModals.Add(modalItem);
                            }
                            reportModals = loadedModals;
                            // The list is cached without expiry, so later changes to which modals
                            // are reported are not read again while the entry exists.
                            CSRedisCacheHelper.Set_PartitionWithForever<List<DingShiReportDate>>(CacheKey.DingShiReportData + "_" + hostid, loadedModals, 3);
                        }
                    }
                    #endregion

                    #region 回路当前状态
                    List<DingShiReportDate> allDeviceData = new List<DingShiReportDate>();
                    // Modals without a cached status entry are left out of AllDeviceData.
                    foreach (var reportModal in reportModals)
                    {
                        string statusKey = CacheKey.HostModalStatus_Prefix + "_" + reportModal.HostID + "_" + reportModal.Address;
                        var modalCache = CSRedisCacheHelper.Get_Partition<HostModal_Cache>(statusKey, 2);
                        if (modalCache != null)
                        {
                            DingShiReportDate deviceItem = new DingShiReportDate();
                            deviceItem.HostID = reportModal.HostID;
                            deviceItem.Address = reportModal.Address;
                            deviceItem.DeviceType = reportModal.DeviceType;
                            deviceItem.Status = modalCache.Status;
                            deviceItem.Brightness = modalCache.Brightness;
                            var airData = modalCache.AirConditionData;
                            deviceItem.CurrentTemp = airData.CurrentTemp;
                            deviceItem.SettingTemp = airData.SettingTemp;
                            deviceItem.FanSpeed = airData.FanSpeed;
                            deviceItem.Mode = airData.Mode;
                            deviceItem.Valve = airData.Valve;
                            allDeviceData.Add(deviceItem);
                        }
                    }
                    #endregion

                    // The payload is read in order: version, take-card flag, identity byte, a
                    // reserved byte, 8 service bytes, the room status ID, a carbon byte, a device
                    // count, then the device records.
                    using (MemoryStream stream = new MemoryStream(context.Data, headern, systemDataLener))
                    {
                        using (BinaryReader reader = new BinaryReader(stream))
                        {
                            byte version = reader.ReadByte();
                            byte takeCard = reader.ReadByte();
                            byte identityInfo = reader.ReadByte();
                            byte reserved = reader.ReadByte();
                            byte[] serviceBytes = reader.ReadBytes(8);
                            // The 8 bytes give 64 service bits, lowest bit of the first byte
                            // first.
                            BitArray serviceBits = new BitArray(serviceBytes);
                            for (int i = 0; i < serviceBits.Length; i++)
                            {
                                // Bit i maps to device "004000" plus i as three digits, so bit 7
                                // updates "004000007". Bit 1, which would be "004000001", is
                                // skipped here.
                                if (i != 1)
                                {
                                    string serviceNo = i.ToString("000");
                                    if (!string.IsNullOrEmpty(hostid))
                                    {
                                        string serviceKey = CacheKey.HostModalStatus_Prefix + "_" + hostid + "_004000" + serviceNo;
                                        var serviceCache = CSRedisCacheHelper.Get_Partition<HostModal_Cache>(serviceKey, 2);
                                        if (serviceCache != null)
                                        {
                                            if (serviceBits[i])
                                            {
                                                // A set bit gives cached status 1 and a clear bit
                                                // gives 2. Only existing cache entries are updated.
                                                serviceCache.Status = 1;
                                            }
                                            else
                                            {
                                                serviceCache.Status = 2;
                                            }
                                            CSRedisCacheHelper.Set_Partition<HostModal_Cache>(serviceKey, serviceCache, 2);
                                        }
                                    }
                                }
                            }

                            #region 房态同步
                            byte roomStatusId = reader.ReadByte();
                            string syncKey = CacheKey.SyncRoomStatus + "_" + HostNNN;
                            var roomStatusRequest = CSRedisCacheHelper.Get_Partition<RoomStatusRequest>(syncKey, 2);
                            // When a room-status sync request is pending and the reported ID
                            // differs from it, the requested status is sent again with this
                            // packet's frame number.
                            if (roomStatusRequest != null && roomStatusId != roomStatusRequest.Status.ID)
                            {
                                // The receiver registered under UpgradeReport must be a
                                // RoomStatusChangedReceiver for this resend.
                                IReceiver roomReceiver = receivers[CommandType.UpgradeReport];
                                (roomReceiver as RoomStatusChangedReceiver).SendRoomStatusSelfWithFrameNo(roomStatusRequest.HostNumber, roomStatusRequest.MAC, roomStatusRequest.Status, framenolist);
                            }
                            #endregion

                            byte carbonVip = reader.ReadByte();
                            byte deviceCount = reader.ReadByte();
                            for (int i = 0; i < deviceCount; i++)
                            {
                                byte[] addressBytes = reader.ReadBytes(4);
                                // Only two record types are understood: a first address byte of 57
                                // (power) or 7 (air conditioner). Records of other types read
                                // nothing past their address.
                                if (addressBytes[0] == 57)
                                {
                                    #region 能耗
                                    string deviceAddress = new DeviceAddress(addressBytes).ToString();
                                    // A length byte is followed by that many bytes. The fields
                                    // below need at least 16 bytes: voltage and current as UInt16,
                                    // then power, energy and total energy as UInt32, all
                                    // little-endian.
                                    byte dataLength = reader.ReadByte();
                                    byte[] powerBytes = reader.ReadBytes(Convert.ToInt32(dataLength));
                                    uint voltageRaw = BitConverter.ToUInt16(powerBytes.Take(2).ToArray(), 0);
                                    uint currentRaw = BitConverter.ToUInt16(powerBytes.Skip(2).Take(2).ToArray(), 0);
                                    uint powerRaw = BitConverter.ToUInt32(powerBytes.Skip(4).Take(4).ToArray(), 0);
                                    uint energyRaw = BitConverter.ToUInt32(powerBytes.Skip(8).Take(4).ToArray(), 0);
                                    uint sumEnergyRaw = BitConverter.ToUInt32(powerBytes.Skip(12).Take(4).ToArray(), 0);
                                    // Voltage and current are raw × 10 / 1000, and the others are
                                    // raw / 1000. For example, a raw voltage of 22050 gives 220.5,
                                    // and a raw power of 330000 gives 330.
                                    double voltage = voltageRaw * 10d / 1000d;
                                    double current = currentRaw * 10d / 1000d;
                                    double power = powerRaw / 1000d;
                                    double energy = energyRaw / 1000d;
                                    double sumEnergy = sumEnergyRaw / 1000d;

                                    NengHao nengHao = new NengHao();
                                    // long.Parse throws on a hotel code that is not numeric, and
                                    // the catch below logs it.
                                    nengHao.HotelCode = long.Parse(hotelCode);
                                    nengHao.HostNumber = HostNNN;
                                    nengHao.RoomNumber = roomNumber;
                                    nengHao.CarbonVIP = carbonVip;
                                    nengHao.Mac = "";
                                    nengHao.EndPoint = EndPoint1;
                                    nengHao.Version = version.ToString();
                                    if (takeCard == 1)
                                    {
                                        nengHao.IsTakeCard = true;
                                    }
                                    else
                                    {
                                        nengHao.IsTakeCard = false;
                                    }
                                    nengHao.V = Math.Round(voltage, 2);
                                    nengHao.A = Math.Round(current, 2);
                                    nengHao.P = Math.Round(power, 2);
                                    nengHao.KW_H = energy;
                                    nengHao.Sum_KW_H = sumEnergy;
                                    nengHao.CreateTime = Common.Tools.GetUnixTime();
                                    string nengHaoKey = CacheKey.NengHao + "_" + HostNNN;
                                    // The scaled record is cached per host number, and the report
                                    // published next carries the raw values.
                                    CSRedisCacheHelper.Set_PartitionWithTime<NengHao>(nengHaoKey, nengHao, 30, 1);

                                    NengHao4BaoJing report = new NengHao4BaoJing()
                                    {
                                        HotelCode = nengHao.HotelCode,
                                        HostNumber = nengHao.HostNumber,
                                        RoomNumber = nengHao.RoomNumber,
                                        Mac = nengHao.Mac,
                                        EndPoint = nengHao.EndPoint,
                                        Version = nengHao.Version,
                                        IsTakeCard = nengHao.IsTakeCard,
                                        CarbonVIP = nengHao.CarbonVIP,
                                        V = voltageRaw,
                                        A = currentRaw,
                                        P = powerRaw,
                                        Energy_Consumption = energyRaw,
                                        Sum_Energy_Consumption = sumEnergyRaw,
                                        CreateTime = nengHao.CreateTime,
                                        ReportTime = nengHao.ReportTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                        AllDeviceData = allDeviceData,
                                        IdentityInfo = identityInfo
                                    };
                                    string reportJson = JsonConvert.SerializeObject(report);
                                    CSRedisCacheHelper.Publish("redis-power", reportJson);
                                    string powerKey = "能耗";
                                    tools.LanJieData(powerKey, hotelCode.ToString());
                                    #endregion
                                }
                                else if (addressBytes[0] == 7)
                                {
                                    #region 空调
                                    string deviceAddress = new DeviceAddress(addressBytes).ToString();
                                    // The length byte is read, but exactly two status bytes are
                                    // consumed regardless of it.
                                    byte dataLength = reader.ReadByte();
                                    // Reversing here and again inside KongTiaoReport cancels out,
                                    // so bits there index the two bytes in arrival order. For
                                    // example, arrival bytes 0x58 0xAB give the word 0x58AB.
                                    ushort airStatus = BitConverter.ToUInt16(reader.ReadBytes(2).Reverse().ToArray(), 0);
                                    // Shift binds tighter than &, so this tests bit 10 of the
                                    // word. For 0x58AB that is 0, and the cache below stores 2.
                                    int valve = airStatus >> 10 & 1;
                                    int onOff = 0;
                                    int settingTemp = 0;
                                    int currentTemp = 0;
                                    int mode;
                                    int fanSpeed;
                                    KongTiaoReport(airStatus, out onOff, out settingTemp, out mode, out fanSpeed, out currentTemp);
                                    if (!string.IsNullOrEmpty(hostid))
                                    {
                                        string airKey = CacheKey.HostModalStatus_Prefix + "_" + hostid + "_" + deviceAddress;
                                        var airCache = CSRedisCacheHelper.Get_Partition<HostModal_Cache>(airKey, 2);
                                        if (airCache != null)
                                        {
                                            airCache.AirConditionData.AirStatus = onOff;
                                            airCache.AirConditionData.Mode = mode;
                                            airCache.AirConditionData.FanSpeed = fanSpeed;
                                            airCache.AirConditionData.Valve = valve == 1 ? 1 : 2;
                                            airCache.AirConditionData.UpdateTime = DateTime.Now;
                                            // Set and current temperatures are clamped to 16–32,
                                            // and 0 is treated as out of range. For example, 0
                                            // gives 32, 10 gives 16 and 24 stays 24.
                                            if (settingTemp == 0 || settingTemp > 32)
                                            {
                                                airCache.AirConditionData.SettingTemp = 32;
                                            }
                                            else if (settingTemp < 16)
                                            {
                                                airCache.AirConditionData.SettingTemp = 16;
                                            }
                                            else
                                            {
                                                airCache.AirConditionData.SettingTemp = settingTemp;
                                            }
                                            if (currentTemp == 0 || currentTemp > 32)
                                            {
                                                airCache.AirConditionData.CurrentTemp = 32;
                                            }
                                            else if (currentTemp < 16)
                                            {
                                                airCache.AirConditionData.CurrentTemp = 16;
                                            }
                                            else
                                            {
                                                airCache.AirConditionData.CurrentTemp = currentTemp;
                                            }
                                            CSRedisCacheHelper.Set_Partition<HostModal_Cache>(airKey, airCache, 2);
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any parsing or cache error in the power block is logged with its stack
                    // trace.
                    logger.Error("定是上报出错:" + ex.Message);
                    logger.Error("定是上报出错:" + ex.StackTrace);
                }
            }
            #endregion

            #region 询问房态
            // AskRoomStatusUpdate is answered with the pending sync request when there is one,
            // otherwise with a default status. Both go out with this packet's frame number.
            if (cmdType == (int)CommandType.AskRoomStatusUpdate)
            {
                try
                {
                    // The indexer throws when no AskRoomStatusUpdate receiver is registered, and
                    // the catch below logs it.
                    IReceiver askReceiver = receivers[CommandType.AskRoomStatusUpdate];
                    if (askReceiver != null)
                    {
                        string syncKey = CacheKey.SyncRoomStatus + "_" + HostNNN;
                        var roomStatusRequest = CSRedisCacheHelper.Get_Partition<RoomStatusRequest>(syncKey, 2);
                        if (roomStatusRequest != null)
                        {
                            (askReceiver as AskRoomStatusChangedReceiver).SendRoomStatusSelf(HostNNN, roomStatusRequest.MAC, roomStatusRequest.Status, framenolist);
                        }
                        else
                        {
                            // The default status uses ID 16 and the name literal, sent to the
                            // all-FF MAC text.
                            Domain.RoomStatus emptyStatus = new Domain.RoomStatus();
                            emptyStatus.Name = "空房";
                            emptyStatus.ID = 16;
                            (askReceiver as AskRoomStatusChangedReceiver).SendRoomStatusSelf(HostNNN, "FF-FF-FF-FF-FF-FF", emptyStatus, framenolist);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("CmdType Error" + ex.StackTrace);
                }
            }
            #endregion

        }

        /// <summary>
        /// Returns null when StructConverter yields something other than a SystemHeader.
        /// ReceiveCallback counts a null header as an error packet.
        /// </summary>
        private System.Nullable<RCUHost.Protocols.SystemHeader> DecodeSystemHeader(byte[] data)
        {
            return StructConverter.BytesToStruct(data, typeof(SystemHeader)) as SystemHeader?;
        }

        /// <summary>
        /// Queues a sent packet so a later reply with the same frame number can clear it.
        /// </summary>
        private void PushCommandToQueue(byte[] data, IPEndPoint endPoint)
        {
            CommandData command = new CommandData();
            command.RemoteEndPoint = endPoint;
            // The frame number is read from bytes 9–10, the same bytes Reply fills from the
            // incoming frame.
            command.FrameNo = BitConverter.ToUInt16(data, 9);//帧序号，回复包 ACK
            command.Data = data;
            // Starts at 2. CleanCommandQueue drops the entry once this value falls below 1.
            command.ResendTime = 2;

            commandQueue.Add(command);
        }

        private void CleanCommandQueue()
        {
            RemoveCommandData(commandQueue.Where(r => r.ResendTime < 1));
        }

        /// <summary>
        /// Removes every queued command that carries this frame number.
        /// </summary>
        private void RemoveCommandDataFromCommandQueueByFrameNo(ushort frameNo)
        {
            RemoveCommandData(commandQueue.Where(r => r.FrameNo == frameNo));
        }

        /// <summary>
        /// Enumerating a ConcurrentBag works on a snapshot, so the matches can be collected while
        /// items are taken out inside the loop. For example, with A, B and C queued, removing B may
        /// take A first. A is kept aside until B is found and goes back into the bag after all
        /// matches are removed.
        /// </summary>
        private void RemoveCommandData(IEnumerable<CommandData> commands)
        {
            CommandData commandData;
            var others = new List<CommandData>();
            foreach (var command in commands)
            {
                // Takes items until the matching one; the others go back into the bag.
                while (commandQueue.TryTake(out commandData) && commandData != command)
                {
                    others.Add(commandData);
                }
            }
            // Unmatched items go back into the bag only after every match has been taken out, so a
            // later match is never missed because an item was put back too early.
            others.ForEach(commandQueue.Add);
        }

        public void Start_AirConditionMisson()
        {

        }
        #endregion




        /// <summary>
        /// 包含 IDispose 实现。
        /// </summary>
        public void Dispose()
        {
            // Dispose ends in Close, which releases the socket. The consumer loops started in
            // Start keep running.
            Destroy();
        }


        private readonly static List<byte> TakeCardSeq = new List<byte>() { 0x04, 0x00, 0x01 };

        /// <summary>
        /// Statistics key used when a RoomStatusUpdate has the same device signature as the cached
        /// one.
        /// </summary>
        public static string SameStatus0E = "处理过0E";

        /// <summary>
        /// Statistics key used when an Upgrade payload equals the cached payload.
        /// </summary>
        public static string SameStatus01 = "处理过01";

        /// <summary>
        /// A static lock shared by all instances, held only while modals are loaded from the
        /// database in MyTaskAction.
        /// </summary>
        public static object oo = new object();
    }
}
