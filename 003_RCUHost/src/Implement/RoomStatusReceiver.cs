/*
 * Handles a room-status report from a room host. Process finds the host, first in the memory cache
 * and then in the repository, may republish the raw frame, and decodes the payload with
 * DecodeRoomStatus_NEW. It then stores the frame number, power flag, voltage and host temperature
 * in Redis. ProcessModal_NEW_NEW compares each reported device with its cached modal state, works
 * out an on/off transition code, and persists it. That code also triggers FCS pushes,
 * voice-assistant messages, room-card changes, air-control commands and ECO tasks. ProcessFaults
 * then stores fault rows, and both decoded dictionaries are emptied once they have been used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RCUHost.Protocols;
using System.IO;
using Common;
using System.Collections.Concurrent;
using System.Reflection;
using Dao;
using System.Configuration;
using System.Threading.Tasks;
using Domain;
using CommonEntity;
using Newtonsoft.Json;
using RestSharp;
using M2Mqtt;

namespace RCUHost.Implement
{
    public class RoomStatusReceiver : GenericReceiverBase, IRoomStatusReceiver
    {


        #region Property

        /// <summary>
        /// These dependencies are assigned through setters before Process runs, and nothing in this
        /// class creates them. The code that uses them never checks for null, so a repository left
        /// unset only fails when a branch that needs it is reached.
        /// </summary>
        private IHostRepository _hostRepository;
        public IHostRepository HostRepository
        {
            get { return _hostRepository; }
            set { _hostRepository = value; }
        }

        private IHostModalRepository _hostModalRepository;
        public IHostModalRepository HostModalRepository
        {
            get { return _hostModalRepository; }
            set { _hostModalRepository = value; }
        }

        private IHostModalRecordRepository _hostModalRecordRepository;
        public IHostModalRecordRepository HostModalRecordRepository
        {
            get { return _hostModalRecordRepository; }
            set { _hostModalRecordRepository = value; }
        }

        private IHostFaultsRepository _hostFaultsRepository;
        public IHostFaultsRepository HostFaultsRepository
        {
            get { return _hostFaultsRepository; }
            set { _hostFaultsRepository = value; }
        }

        private IHostFaultRecordsRepository _hostFaultRecordsRepository;
        public IHostFaultRecordsRepository HostFaultRecordsRepository
        {
            get { return _hostFaultRecordsRepository; }
            set { _hostFaultRecordsRepository = value; }
        }

        private IHostSceneRepository _hostSceneRepository;
        public IHostSceneRepository HostSceneRepository
        {
            get { return _hostSceneRepository; }
            set { _hostSceneRepository = value; }
        }

        private IRoomTypeSceneRepository _roomTypeSceneRepository;
        public IRoomTypeSceneRepository RoomTypeSceneRepository
        {
            get { return _roomTypeSceneRepository; }
            set { _roomTypeSceneRepository = value; }
        }

        private ISysOauth2Repository _sysOauth2Repository;
        public ISysOauth2Repository SysOauth2Repository
        {
            get { return _sysOauth2Repository; }
            set { _sysOauth2Repository = value; }
        }

        private IRoomCardRepository _roomCardRepository;
        public IRoomCardRepository RoomCardRepository
        {
            get { return _roomCardRepository; }
            set { _roomCardRepository = value; }
        }

        private IRoomCardTypeRepository _roomCardTypeRepository;
        public IRoomCardTypeRepository RoomCardTypeRepository
        {
            get { return _roomCardTypeRepository; }
            set { _roomCardTypeRepository = value; }
        }

        private IHotelSeasonRepository _hotelSeasonRepository;

        public IHotelSeasonRepository HotelSeasonRepository
        {
            get { return _hotelSeasonRepository; }
            set { _hotelSeasonRepository = value; }
        }

        private IHotelAirControlRepository _hotelAirControlRepository;
        public IHotelAirControlRepository HotelAirControlRepository
        {
            get { return _hotelAirControlRepository; }
            set { _hotelAirControlRepository = value; }
        }

        private IDeviceControlReceiver _deviceControlReceiver;
        public IDeviceControlReceiver DeviceControlReceiver
        {
            get { return _deviceControlReceiver; }
            set { _deviceControlReceiver = value; }
        }

        /// <summary>
        /// 命令类型获取
        /// </summary>
        public override CommandType CommandType
        {
            get { return RCUHost.Protocols.CommandType.RoomStatus; }
        }

        static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(RoomStatusReceiver));

        /// <summary>
        /// Prefix for a per-host memory-cache key. DecodeRoomStatus_NEW sets it for five seconds
        /// when a report carries 25 devices. The welcome/goodbye branch of ProcessModal_NEW_NEW
        /// treats the key's presence as a reason to send no voice message.
        /// </summary>
        public static string PoolOverFlowKey = "PoolOverFlowKey";
        public static string TakeCardReportFlowKey = "TakeCardReportFlowKey";
        public static string welKey = "redis-triggerwelcome_change";

        private ICarbonScene_SetRepository _carbonScene_SetRepository;
        public ICarbonScene_SetRepository CarbonScene_SetRepository
        {
            get { return _carbonScene_SetRepository; }
            set { _carbonScene_SetRepository = value; }
        }

        private ILieECORepository _ILieECORepository;
        public ILieECORepository ILieECORepository
        {
            get { return _ILieECORepository; }
            set { _ILieECORepository = value; }
        }

        /// <summary>
        /// Base address of the mission service that receives delayed ECO air-conditioning tasks.
        /// The relative path api/index is added to it when the request is built.
        /// </summary>
        public static string Missionsys_Address = ConfigurationManager.AppSettings["missionsys_address"];

        /// <summary>
        /// Read once during static initialisation. The setting must exist, because calling ToString
        /// on a missing value throws and the type then cannot initialise.
        /// </summary>
        public static string MQTTInfo_report_url = ConfigurationManager.AppSettings["debug_log_report_url"].ToString();

        /// <summary>
        /// Hotel codes exempt from the 25-device filter in DecodeRoomStatus_NEW. Reports from these
        /// hotels are decoded whatever their device count.
        /// </summary>
        public static string[] NoFilterHotelCode = new string[] { "1001", "1085", "1197", "2079" };

        #endregion

        /// <summary>
        /// 处理过程
        /// </summary>
        public override void Process(ReceiverContext context)
        {

            #region 基础数据报告 1、2、3集于一身

            // The StepTongJi.SendInfo calls mark numbered progress stages of one message: 4.0
            // here, then 4.1, 4.3 and 5.0. Each call is tagged with the context's MessageID and
            // monitor flag.
            CommonEntity.StepTongJi.SendInfo(4.0, "Task内部开始执行", context.MessageID, context.IsMonitor);

            // Both the host number and the hotel code come from the frame header. ToHotelCode
            // derives the code from the host number itself and does not consult the repository.
            string HostNumber = context.SystemHeader.Value.HostNumber.ToString();

            string hotelcode = context.SystemHeader.Value.HostNumber.ToHotelCode().ToString();

            #region RCU心跳

            Host hostForLog = null;

            // The host is looked up by number in the process memory cache first. On a miss, the
            // repository result is stored with a sliding lifetime under two keys, the host-info
            // key and the room-status key, so later reports from the same host skip the database.
            string HostInfoKey = CacheKey.HostInfo_Key_HostNumber + "_" + HostNumber;
            string roomChangeRedisKey = CacheKey.RoomStatus_Prefix + "_" + HostNumber;
            object obj_hostCache = Common.MemoryCacheHelper.Get(HostInfoKey);
            if (obj_hostCache != null)
            {
                hostForLog = obj_hostCache as Host;
            }
            else
            {
                var hostInfo = HostRepository.GetByHostNumber(HostNumber);
                Common.MemoryCacheHelper.SlideSet(HostInfoKey, hostInfo);
                Common.MemoryCacheHelper.SlideSet(roomChangeRedisKey, hostInfo);
                hostForLog = hostInfo;
            }

            // For hotels flagged for the new protocol version, the undecoded frame is republished
            // as hex on a Redis channel, together with the remote endpoint and current time. This
            // happens before decoding and does not depend on its outcome.
            if (hostForLog != null)
            {
                if (hostForLog.SysHotel.IsNewVersionProtocol)
                {
                    var jsonData = new NewVersionHexData
                    {
                        CmdType = 1,
                        HotelCode = hotelcode,
                        HostNumber = HostNumber,
                        RemoteEndPoint = context.RemoteEndPoint.ToString(),
                        CurrentTime = System.DateTime.Now,
                        HexData = Common.Tools.ByteToString(context.Data)
                    };

                    Common.CSRedisCacheHelper.Publish("redis-rcu-registerdata", JsonConvert.SerializeObject(jsonData));
                }
            }

            #endregion

            //获取心跳帧数
            ushort fno = Common.CSRedisCacheHelper.ForeverGet<ushort>(CacheKey.HostFrameNo + "_" + HostNumber);

            // Decoding and every later step run only for a known host. An unknown host number
            // leaves the report unprocessed and logs nothing.
            if (hostForLog != null)
            {
                try
                {
                    // The payload is the part between the header and the last two bytes of the
                    // frame. Example: a 64-byte frame with a 24-byte header gives a 38-byte stream
                    // starting at offset 24. A frame shorter than the header plus two makes
                    // valueLength negative; the MemoryStream constructor then throws and the catch
                    // below logs it.
                    int structLength = Common.StructConverter.SizeOf(context.SystemHeader);

                    int valueLength = context.Data.Length - structLength - 2;

                    using (MemoryStream stream = new MemoryStream(context.Data, structLength, valueLength))
                    {

                        // The decoder overwrites this flag. False means the device list matched
                        // the pattern for which no welcome message should be sent.
                        bool TakeCardTriggerWelcome = true;

                        // A null status means either the 25-device filter fired or the payload
                        // could not be read at all. In both cases none of the caches below are
                        // touched, including the stored frame number.
                        Status status = DecodeRoomStatus_NEW(stream, HostNumber, out TakeCardTriggerWelcome, hostForLog.SysHotel.Code, hostForLog.RoomNumber);

                        if (status != null)
                        {

                            // The header's frame number is written only after a successful decode,
                            // so the stored value always belongs to the most recent decoded
                            // report.
                            Common.CSRedisCacheHelper.Forever<ushort>(CacheKey.HostFrameNo + "_" + HostNumber, context.SystemHeader.Value.FrameNo);

                            //写入取电状态缓存
                            Common.CSRedisCacheHelper.Forever<bool>(CacheKey.PowerSupply + "_" + HostNumber, !status.SysLock);
                            // ElecQty from the payload is kept as the lock voltage. It sits next
                            // to the power-supply flag above, which is stored as the inverse of
                            // SysLock.
                            Common.CSRedisCacheHelper.Forever<float>(CacheKey.LockVoltage + "_" + HostNumber, status.ElecQty);

                            //写入
                            Common.CSRedisCacheHelper.Forever<byte>(CacheKey.HostTemp + "_" + HostNumber, status.HostTemp);

                            CommonEntity.StepTongJi.SendInfo(4.1, "设置Host库信息", context.MessageID, context.IsMonitor);

                            #region device数据写Redis,并做筛选，然后Mysql写入

                            if (status.Devices != null && status.Devices.Count > 0)
                            {
                                // Devices are ordered by address key, and both string.Join calls
                                // run here, before ProcessModal_NEW_NEW clears the dictionary.
                                // Deferred queries evaluated after that call would see no devices.
                                // Status values are formatted with at least two digits, so 5
                                // becomes "05" while 300 stays "300".
                                var sourceorgannize = status.Devices.OrderBy(A => A.Key);
                                var address = sourceorgannize.Select(A => A.Key);
                                var status1 = sourceorgannize.Select(A => A.Value.StatusReceiver.ToString("00"));
                                var xCom2RedisAddress = string.Join("", address);
                                var xCom2RedisStatus = string.Join("", status1);

                                //下发句柄
                                var handleKey = CacheKey.AllReadyDealWith0E_Prefix + "_" + HostNumber;
                                // The handle key is removed while device processing runs. It is
                                // written again afterwards with the concatenated addresses and
                                // statuses for 30 minutes, so readers see no entry while a report
                                // is being applied.
                                MemoryCacheHelper.Delete(handleKey);

                                ProcessModal_NEW_NEW(hostForLog, status.Devices, TakeCardTriggerWelcome, context.MessageID, context.IsMonitor);

                                var combinelength = xCom2RedisAddress + xCom2RedisStatus;

                                if (!string.IsNullOrEmpty(combinelength))
                                {
                                    MemoryCacheHelper.Set(handleKey, combinelength, DateTimeOffset.Now.AddMinutes(30));
                                }

                            }

                            #endregion

                            #region 处理故障数据

                            // Faults are handled only after device processing, so fault rows are
                            // written after the modal states of the same report.
                            if (status.Faults != null && status.Faults.Count > 0)
                            {
                                ProcessFaults(hostForLog, status.Faults);
                            }

                            #endregion

                        }
                    }
                }
                catch (Exception ex)
                {
                    // The log names the hotel ID and room number. Any exception from decoding,
                    // caching or device handling that was not caught further down ends here, and
                    // the rest of the report is skipped.
                    logger.Error(string.Format("更新酒店({0})客房({1})状态数据出错。",
                        hostForLog.SysHotel.ID, hostForLog.RoomNumber), ex);
                }
            }

            #endregion
        }

        /// <summary>
        /// 获取剩余所有需要判断的数据
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public CommonEntity.SomeDeviceExistsData HostDataTake(ReceiverContext context)
        {

            #region 添加缓存，从缓存中拿数据

            var HostNumber = context.SystemHeader.Value.HostNumber.ToString();

            // Uses the same key name as the host entry that Process puts in the memory cache. This
            // method instead reads and writes a SomeDeviceExistsData snapshot in Redis partition
            // 2.
            string roomChangeRedisKey = CacheKey.RoomStatus_Prefix + "_" + HostNumber;

            var HostResult = Common.CSRedisCacheHelper.Get_Partition<CommonEntity.SomeDeviceExistsData>(roomChangeRedisKey, 2);

            #endregion

            // On a miss, the snapshot is built from the host row, its hotel and its room type,
            // stored in partition 2 and returned. The host must exist, since no null check
            // precedes the property reads.
            if (HostResult == null)
            {
                var hostInfo = HostRepository.GetByHostNumber(HostNumber);

                SomeDeviceExistsData d = new SomeDeviceExistsData();

                d.IP = hostInfo.IP;

                d.MAC = hostInfo.MAC;

                d.HostNUMBER = HostNumber;

                d.HostID = hostInfo.ID;

                d.HotelCode = hostInfo.SysHotel.Code;

                d.HotelID = hostInfo.SysHotel.ID;

                d.RoomTypeID = hostInfo.RoomType.ID;

                d.RoomNumber = hostInfo.RoomNumber;

                d.FrameNo = hostInfo.FrameNo;

                d.DeviceStatusPushURL = hostInfo.SysHotel.DeviceStatusPushURL;

                d.FaultPushURL = hostInfo.SysHotel.FaultPushURL;

                d.XiaoDuCUID = hostInfo.XiaoDuCUID;

                d.TianMaoCUID = hostInfo.TianMaoCUID;

                d.WelcomeSpeech = hostInfo.SysHotel.WelcomeSpeech;

                d.GoodbyeSpeech = hostInfo.SysHotel.GoodbyeSpeech;

                d.RoomCardData = hostInfo.RoomCard;

                d.RoomStatus = hostInfo.RoomStatus;


                Common.CSRedisCacheHelper.Set_Partition<CommonEntity.SomeDeviceExistsData>(roomChangeRedisKey, d, 2);

                HostResult = d;
            }

            return HostResult;
        }

        #region 具体数据处理

        /// <summary>
        /// Applies each decoded device to its stored state. Addresses with three or more
        /// dot-separated parts update HostScene rows; all others pass a carbon check, a short-lived
        /// skip filter and the cached HostModal_Cache, whose type decides how StatusReceiver is
        /// decoded. Each device gets an op code: 0 for a change to off, 1 for a change to on, 2 for
        /// no transition. That code drives usage records and external pushes, and for address
        /// 004000001 also the room card, voice messages and air control. The dictionary passed in
        /// is cleared at the end.
        /// </summary>
        private void ProcessModal_NEW_NEW(Host host, ConcurrentDictionary<string, Device> devices, bool IsTriggerWelcomeMsg, string ContextMessageId, bool ismonitor)
        {
            // The FCS settings are copied once per call from the host and its hotel. They are
            // reused for every push made for any device below.
            string fcs_locationUUID = host.FCS_locationUUID;

            string prppertyid = host.SysHotel.FCS_PropertyID;

            string PushModule = host.SysHotel.FCS_RCU_Device_Offline;

            string loginuri = host.SysHotel.FCSLoginUrl;

            string loginusername = host.SysHotel.FCSLoginUserName;

            string loginuserpassword = host.SysHotel.FCSLoginPassWord;

            string FCS_Carbon_UUID = host.SysHotel.FCS_Carbon_UUID;

            string FCS_SOS_UUID = host.SysHotel.FCS_SOS_UUID;

            string FCS_Clean_UUID = host.SysHotel.FCS_Clean_UUID;

            string FCS_TouSu_UUID = host.SysHotel.FCS_TouSu_UUID;

            string FCS_MenCi_Open = host.SysHotel.FCS_MenCi_Open;

            string FCS_MenCi_Close = host.SysHotel.FCS_MenCi_Close;

            string FCS_RCU_CanUse = host.SysHotel.FCS_RCU_Online;

            string FCS_RCU_DisUse = host.SysHotel.FCS_RCU_Offline;

            string hostnumber = host.HostNumber;

            string macaddr = host.MAC;

            string hostcode = host.SysHotel.Code;

            string roomnumber = host.RoomNumber;

            DateTime currentTime = DateTime.Now;

            // Shared across loop iterations. It is reset to false right before each insert, so the
            // next scene starts with a clean flag.
            bool IsNeedInsert = false;

            CommonEntity.StepTongJi.SendInfo(4.3, "Task开始执行设备信息处理", ContextMessageId, ismonitor);

            foreach (var pair in devices)
            {
                // Starts at 1 for every device. Cases that do not decode their own status keep
                // this value.
                int statusValue = 1;

                // Scene addresses have at least three dot-separated parts, such as "a.b.c".
                // Addresses with two parts or none fall through to the modal branch.
                if (pair.Value.Address.Split('.').Length > 2)
                {
                    #region 2位置码的处理

                    try
                    {
                        // A missing HostScene is created from the room-type scene at the same
                        // address. When neither exists, the device is skipped.
                        HostScene hs = HostSceneRepository.Get(host.ID, pair.Value.Address);

                        if (hs == null)
                        {
                            RoomTypeScene rts = RoomTypeSceneRepository.Get(host.RoomType.ID, pair.Value.Address);

                            if (rts == null)
                                continue;

                            IsNeedInsert = true;
                            hs = new HostScene
                            {
                                HostID = host.ID,
                                Scene = rts,
                                Status = (int)UseStatus.Unuse,
                                Time = 0,
                                UpdateTime = currentTime
                            };
                        }

                        // Only the low byte of the report value is the scene status.
                        statusValue = pair.Value.StatusReceiver & 0xFF;

                        // Time accumulates minutes of use. On a change to unused, the minutes
                        // since UpdateTime are added and UpdateTime moves to now; on a change to
                        // used, only UpdateTime moves. Example: used since 10:00, unused reported
                        // at 10:45, Time grows by 45. A repeated identical status leaves both
                        // fields alone. Convert.ToInt32 rounds, so 44.6 minutes adds 45.
                        if (statusValue == (int)UseStatus.Unuse)
                        {
                            if (hs.Status != (int)UseStatus.Unuse)
                            {
                                if (hs.UpdateTime.HasValue)
                                    hs.Time += System.Convert.ToInt32((currentTime - hs.UpdateTime.Value).TotalMinutes);

                                hs.UpdateTime = currentTime;
                            }
                        }
                        else
                        {
                            if (hs.Status == (int)UseStatus.Unuse)
                            {
                                hs.UpdateTime = currentTime;
                            }
                        }

                        hs.Status = statusValue;

                        // New scenes are saved and existing ones updated. An error for one scene
                        // is logged, and the loop continues with the next device.
                        if (IsNeedInsert)
                        {
                            IsNeedInsert = false;
                            HostSceneRepository.Save(hs);
                        }
                        else
                            HostSceneRepository.Update(hs);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("ProcessModal_NEW_NEW: " + ex.Message);
                    }

                    #endregion
                }
                else
                {
                    // The default op for non-scene devices is 2, meaning no transition. The type
                    // cases below set it to 0 or 1 only when the stored status actually changes.
                    int op = 2;

                    #region 对于碳管家的推送

                    // Devices whose key starts with "054" get their state pushed through
                    // CarbonDataSend and saved in a CarbonScene row. They then continue through
                    // the normal modal handling below.
                    if (pair.Key.StartsWith("054"))
                    {
                        try
                        {
                            ushort carbonkey = pair.Value.StatusReceiver;

                            // On a little-endian machine, element 1 is the high byte of
                            // StatusReceiver. So bits holds bits 8–11 and bits1 holds bits 12–15
                            // of the report value, and each four-bit group is rebuilt with
                            // CombineBitsToByte, highest bit passed first.
                            byte[] carbonvalue = BitConverter.GetBytes(carbonkey);

                            byte[] carbonvalue1 = { carbonvalue[1] };

                            BitArray btObj = new BitArray(carbonvalue1);

                            var bits = btObj.Cast<bool>().Take(4).ToArray();

                            var bits1 = btObj.Cast<bool>().Skip(4).Take(4).ToArray();

                            //开关
                            byte key1 = Common.Tools.CombineBitsToByte(bits[3], bits[2], bits[1], bits[0]);

                            byte key2 = Common.Tools.CombineBitsToByte(bits1[3], bits1[2], bits1[1], bits1[0]);

                            string TriggerType = "";

                            string Status = "";

                            // A first group of 1 maps to "open", 2 to "close" and any other value
                            // to "unknow". A second group of 1 is "brightness" and 2 is
                            // "temperature"; other values leave the trigger empty.
                            if (key1 == 1)
                            {
                                Status = "open";
                            }
                            else if (key1 == 2)
                            {
                                Status = "close";
                            }
                            else
                            {
                                Status = "unknow";
                            }

                            if (key2 == 1)
                            {
                                TriggerType = "brightness";
                            }
                            else if (key2 == 2)
                            {
                                TriggerType = "temperature";
                            }

                            // The FCS push and the optional status post happen for every report of
                            // this device, not only when its state changes.
                            CarbonDataSend(host, key1);

                            // At most one CarbonScene row per host is maintained here. An existing
                            // row is overwritten with the latest trigger, status and local time;
                            // otherwise a new row is added.
                            var isExists = CarbonScene_SetRepository.GetDataBy(host.ID);

                            if (isExists != null)
                            {
                                isExists.HostID = host.ID;
                                isExists.TriggerSource = TriggerType;
                                isExists.Status = Status;
                                isExists.CreateTime = DateTime.Now.ToLocalTime();

                                CarbonScene_SetRepository.UpdateData(isExists);
                            }
                            else
                            {
                                Domain.CarbonScene cs = new Domain.CarbonScene();

                                cs.HostID = host.ID;
                                cs.TriggerSource = TriggerType;
                                cs.Status = Status;
                                cs.CreateTime = DateTime.Now.ToLocalTime();

                                CarbonScene_SetRepository.Add(cs);
                            }

                        }
                        catch (Exception ex)
                        {
                            logger.Error("CarbonVIP: " + ex.Message);
                            logger.Error(ex.StackTrace);
                        }
                    }

                    #endregion

                    // A non-zero value under this key in partition 2 means the address recently
                    // had no modal. Such devices are skipped until the entry expires; it is
                    // written with a lifetime argument of 10 at the end of the loop body.
                    string roomhostDoorLockAddressKey = CacheKey.HostModalStatus_BoolFilterPrefix + "_" + host.ID + "_" + pair.Value.Address;

                    var boolFilter = Common.CSRedisCacheHelper.Get_Partition<int>(roomhostDoorLockAddressKey, 2);

                    if (boolFilter != 0)
                        continue;

                    string hostmodalkey = CacheKey.HostModalStatus_Prefix + "_" + host.ID + "_" + pair.Value.Address;

                    // The modal state comes from Redis partition 2. On a miss it is rebuilt from
                    // the HostModal row with empty air-condition data, and the rebuilt object is
                    // written to Redis later in this iteration, not here.
                    var hostmodal = Common.CSRedisCacheHelper.Get_Partition<CommonEntity.HostModal_Cache>(hostmodalkey, 2);

                    if (hostmodal == null)
                    {
                        HostModal dbModal = HostModalRepository.Get(host.ID, pair.Value.Address);

                        if (dbModal != null)
                        {
                            hostmodal = new CommonEntity.HostModal_Cache()
                            {
                                HostID = dbModal.HostID,
                                ModalType = dbModal.Modal.Type,
                                AirConditionData = new CommonEntity.AirConditionData(),
                                Modal = new CommonEntity.RoomTypeModalCache()
                                {
                                    RoomTypeID = dbModal.Modal.RoomType.ID,
                                    ID = dbModal.Modal.ID,
                                    Name = dbModal.Modal.Name,
                                    ModalAddress = dbModal.Modal.ModalAddress,
                                    ActiveIndicator = dbModal.Modal.ActiveIndicator,
                                    Sort = dbModal.Modal.Sort
                                }
                            };
                        }
                    }

                    // When neither the cache nor the database has a modal, the else branch at the
                    // end of the loop body writes the skip marker instead of processing the
                    // device.
                    if (hostmodal != null)
                    {
                        switch (hostmodal.ModalType)
                        {
                            // For these types the high byte is the level. Example: StatusReceiver
                            // 0x3201 gives 0x32, which is 50. If the stored brightness differs,
                            // the modal becomes used with brightness 50, and op is 1 only if it
                            // was not used before. A level of 0 marks it unused with op 0. An
                            // unchanged level leaves op at 2.
                            case DeviceType.LightDimming:
                            case DeviceType.SolenoidValve:
                            case DeviceType.Rebar:
                            case DeviceType.MiddleAcJunMoreSpeed:
                            case DeviceType.WindMachine:
                            case DeviceType.Valve:
                            case DeviceType.Dewatering:
                            case DeviceType.Humidifier:
                            case DeviceType.PetHair:
                            case DeviceType.HotWater:
                                {
                                    int value = pair.Value.StatusReceiver >> 8;

                                    if (hostmodal.Brightness != value)
                                    {
                                        if (value == 0)
                                        {
                                            op = 0;
                                            hostmodal.Status = (int)UseStatus.Unuse;
                                            hostmodal.Brightness = 0;
                                        }
                                        else
                                        {
                                            op = hostmodal.Status != (int)UseStatus.Use ? 1 : 2;
                                            hostmodal.Status = (int)UseStatus.Use;
                                            hostmodal.Brightness = value;
                                        }
                                    }
                                }
                                break;
                            // Wind devices are always marked used, and the whole 16-bit value is
                            // stored as brightness. Op stays 2, so no usage record or push
                            // follows.
                            case DeviceType.Wind:

                                hostmodal.Status = (int)UseStatus.Use;

                                hostmodal.Brightness = (int)pair.Value.StatusReceiver;

                                break;

                            case DeviceType.Curtain:
                            case DeviceType.Bath:
                            case DeviceType.Tea:
                            case DeviceType.Resource:
                            case DeviceType.Sweption:
                            case DeviceType.LowAlert:
                            case DeviceType.YaoKongQi:
                            case DeviceType.PersonSenor:
                                // For these types the low byte is the status. It also decides the
                                // 004000001 room-card and welcome logic further down.
                                statusValue = pair.Value.StatusReceiver & 0xFF;

                                #region 液晶对接

                                string HotelCode = host.SysHotel.Code;
                                // For address 004000008, a report with device type "sos" goes out
                                // over MQTT on every report. It carries hotel code, room, time and
                                // the raw status, whatever the previous state was.
                                if (pair.Value.Address.Equals("004000008"))
                                {
                                    Dictionary<string, string> dic = new Dictionary<string, string>();
                                    string Triggertime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    dic.Add("hotelcode", host.SysHotel.Code);
                                    dic.Add("roomnum", host.RoomNumber);
                                    dic.Add("devicetype", "sos");
                                    dic.Add("triggertime", Triggertime);
                                    dic.Add("status", statusValue.ToString());

                                    var data = JsonConvert.SerializeObject(dic);

                                    Common.BLWMQTT.MQTTPublishData("dordarel/sos/report/" + HotelCode, data);

                                }

                                #endregion

                                #region 取电数据FCS数据处理

                                try
                                {
                                    if (statusValue == (int)UseStatus.Use)
                                    {
                                        // The two TV branches, selected by hotel flags, run on
                                        // every report whose status is used, not only on a change.
                                        // Within the first branch, the call for modal address
                                        // 004000023 is limited to hotel code 1003.
                                        if (host.SysHotel.IsUseSkyworthTV)
                                        {
                                            var hotelcode1 = host.SysHotel.Code;

                                            var roomnum = host.RoomNumber;

                                            if (hostmodal.Modal.Name.Equals("睡眠息屏"))
                                            {
                                                logger.Error("SkyWorthTV send data");

                                                CommonEntity.SkyWorth.Invoke(hotelcode1, host.RoomNumber, host.SysHotel.SkyworthTVauthCode, 1);
                                            }

                                            if (host.SysHotel.Code == "1003")
                                            {
                                                if (hostmodal.Modal.ModalAddress.Equals("004000023"))
                                                {
                                                    logger.Error("呼叫前台");

                                                    CommonEntity.SkyWorth.Invoke(hotelcode1, host.RoomNumber, host.SysHotel.SkyworthTVauthCode, 4);
                                                }
                                            }
                                        }

                                        if (host.SysHotel.IsUseTCLTV)
                                        {
                                            var hotelcode1 = host.SysHotel.Code;

                                            var roomnum = host.RoomNumber;

                                            var TCLCUID = host.TCLCUID;

                                            var TCLSkillID = host.TCLSkillID;

                                            if (pair.Value.Address.Equals("004000022"))
                                            {
                                                CommonEntity.TCLCommon.SendData(hotelcode1, roomnum, TCLCUID, TCLSkillID, "SLEEP", 0);
                                            }

                                            if (hostmodal.Modal.ModalAddress.Equals("004000023"))
                                            {
                                                CommonEntity.TCLCommon.SendData(hotelcode1, roomnum, TCLCUID, TCLSkillID, "SIP", 0);
                                            }
                                        }


                                        // Only a change to used sets op 1 and brightness 100. It
                                        // also fires the FCS pushes for addresses 004000008,
                                        // 004000003 and 004000004. A repeated used report changes
                                        // nothing here.
                                        if (hostmodal.Status != (int)UseStatus.Use)
                                        {
                                            op = 1;//设置是为了判断后面是否触发取电欢迎
                                            hostmodal.Status = (int)UseStatus.Use;
                                            hostmodal.Brightness = 100;
                                            #region 欢送、呼叫、清扫

                                            if (hostmodal.Modal.ModalAddress.Equals("004000008"))
                                            {
                                                CommonEntity.RR.FCS_PushData(FCS_SOS_UUID, fcs_locationUUID, prppertyid, loginuri, loginusername, loginuserpassword, hostcode, roomnumber);
                                            }
                                            if (hostmodal.Modal.ModalAddress.Equals("004000003"))
                                            {
                                                // The FCS push for 004000003 is skipped while the
                                                // per-host counter in partition 2 is non-zero. A
                                                // missing key reads as 0, so the push goes out.
                                                var cleancountkey = $"{CacheKey.CleanFCS_TriggerCount}_{hostnumber}";

                                                var i = Common.CSRedisCacheHelper.Get_Partition<int>(cleancountkey, 2);

                                                if (i == 0)
                                                {
                                                    CommonEntity.RR.FCS_PushData(FCS_Clean_UUID, fcs_locationUUID, prppertyid, loginuri, loginusername, loginuserpassword, hostcode, roomnumber, "", hostnumber);
                                                }
                                            }
                                            if (hostmodal.Modal.ModalAddress.Equals("004000004"))
                                            {
                                                CommonEntity.RR.FCS_PushData(FCS_TouSu_UUID, fcs_locationUUID, prppertyid, loginuri, loginusername, loginuserpassword, hostcode, roomnumber);

                                            }
                                            #endregion
                                        }
                                    }
                                    else
                                    {
                                        // Any status other than used overwrites the stored status
                                        // and zeroes brightness. Op becomes 0 only when the stored
                                        // value differs.
                                        if (hostmodal.Status != statusValue)
                                        {
                                            op = 0;
                                        }

                                        //有订单则取消订单
                                        if (hostmodal.Modal.ModalAddress.Equals("004000003"))
                                        {
                                            // The order id mapped to the FCS location is read from
                                            // partition 3 and passed to the cancel job, then the
                                            // mapping is deleted. This runs on every non-used
                                            // report for 004000003, whether or not an order id
                                            // exists.
                                            var orderkey = $"{CacheKey.FCSRoom_Mapping_Order}_{fcs_locationUUID}";

                                            var oid = Common.CSRedisCacheHelper.Get_Partition<string>(orderkey, 3);

                                            CommonEntity.RR.FCS_CancelOrderJob(fcs_locationUUID, prppertyid, loginuri, loginusername, loginuserpassword, hostcode, roomnumber, oid);

                                            Common.CSRedisCacheHelper.Del_Partition(orderkey, 3);
                                        }
                                        hostmodal.Status = statusValue;
                                        hostmodal.Brightness = 0;
                                    }


                                }
                                catch (Exception ex)
                                {
                                    // Only the FCS and TV part is guarded. Status values already
                                    // assigned to hostmodal are still cached and persisted below.
                                    logger.Error($"取电数据有异常： {host.SysHotel.Code},{host.RoomNumber} Msg:{ex.Message}");
                                }

                                #endregion

                                #region redis数据入口替换

                                //分布式缓存替换
                                Common.CSRedisCacheHelper.Set_Partition<CommonEntity.HostModal_Cache>(hostmodalkey, hostmodal, 2);

                                // The modal state is cached before these address-specific steps,
                                // so a failure here still leaves the new status in Redis. It is
                                // written again after the database update.
                                switch (hostmodal.Modal.ModalAddress)
                                {
                                    case "004000013":
                                        {
                                            // For address 004000013, a status of 1 counts as open.
                                            // The FCS open or close push and SetDoorLockStatus
                                            // happen only when this differs from the host's
                                            // DoorLockStatus.
                                            int val4 = statusValue == 1 ? 1 : 0;

                                            bool flag5 = val4 != 0 ? true : false;

                                            if (host.DoorLockStatus != flag5)
                                            {
                                                if (flag5)
                                                {
                                                    CommonEntity.RR.FCS_PushData(FCS_MenCi_Open, fcs_locationUUID, prppertyid, loginuri, loginusername, loginuserpassword, hostcode, roomnumber);
                                                }
                                                else
                                                {
                                                    CommonEntity.RR.FCS_PushData(FCS_MenCi_Close, fcs_locationUUID, prppertyid, loginuri, loginusername, loginuserpassword, hostcode, roomnumber);
                                                }

                                                HostRepository.SetDoorLockStatus(host, flag5);
                                            }
                                        }
                                        break;
                                    case "004000001":

                                        // Room-card rule for address 004000001. On op 0 with a
                                        // card present, the card is cleared. On op 1 with no card,
                                        // the hotel's card of type 1 is attached, and one with
                                        // CardNumber "1" is created when the hotel has none. All
                                        // other combinations leave the card untouched.
                                        bool flag3;
                                        if (op != 0)
                                        {
                                            flag3 = true;
                                        }
                                        else
                                        {
                                            flag3 = host.RoomCard == null;
                                        }

                                        if (!flag3)
                                        {
                                            host.RoomCard = null;
                                            HostRepository.SetRoomCard(host, null);
                                        }
                                        else
                                        {
                                            if (op == 1 && host.RoomCard == null)
                                            {
                                                RoomCardType rct = null;

                                                // Card type 1 and the hotel's card are cached in
                                                // process memory. Only a card found in the
                                                // repository is cached, so a card saved here is
                                                // looked up again from the repository on the next
                                                // attempt.
                                                string RoomCardTypeMemCache = "MemoryRoomCardPrefix_1";

                                                object obj = Common.MemoryCacheHelper.Get(RoomCardTypeMemCache);

                                                if (obj != null)
                                                {
                                                    rct = obj as RoomCardType;
                                                }
                                                else
                                                {
                                                    rct = RoomCardTypeRepository.Get(1);

                                                    Common.MemoryCacheHelper.SlideSet(RoomCardTypeMemCache, rct);
                                                }

                                                Domain.RoomCard rc = null;

                                                string RoomCardMemCache = "GetRoomCardBy_" + rct.ID + "_" + host.SysHotel.ID;

                                                object obj1 = Common.MemoryCacheHelper.Get(RoomCardMemCache);

                                                if (obj1 != null)
                                                {
                                                    rc = obj1 as Domain.RoomCard;
                                                }
                                                else
                                                {
                                                    rc = RoomCardRepository.Get(rct, host.SysHotel.ID);

                                                    if (rc != null)
                                                        Common.MemoryCacheHelper.Set(RoomCardMemCache, rc);
                                                }

                                                if (rc == null)
                                                {
                                                    rc = new Domain.RoomCard();
                                                    rc.CardNumber = "1";

                                                    rc.RoomCardType = rct;
                                                    rc.HotelID = host.SysHotel.ID;

                                                    RoomCardRepository.Save(rc);
                                                }

                                                host.RoomCard = rc;
                                                HostRepository.SetRoomCard(host, rc);


                                            }
                                        }

                                        #region 取电欢迎词

                                        // Welcome or goodbye messages and the air-control trigger
                                        // run only when op is 0 or 1, that is, on a real
                                        // transition of 004000001.
                                        if (op != 2)
                                        {
                                            #region 防止串台

                                            // Messages are suppressed while this host's 25-device
                                            // flag is still in memory, or when the decoder
                                            // reported the no-welcome pattern. The air-control
                                            // trigger further down runs regardless of this flag.
                                            bool isPoolOverFlow = false;

                                            string poolOverFlowKey = PoolOverFlowKey + "_" + host.HostNumber;

                                            object cachepoolOverValue = Common.MemoryCacheHelper.Get(poolOverFlowKey);

                                            if (cachepoolOverValue != null)
                                            {
                                                isPoolOverFlow = true;
                                            }

                                            if (!IsTriggerWelcomeMsg)
                                                isPoolOverFlow = true;
                                            #endregion

                                            // Voice messages are also suppressed during the host's
                                            // configured quiet period, as computed by
                                            // SmartRobotDisable.
                                            if (!SmartRobotDisable(host) && !isPoolOverFlow)
                                            {
                                                #region 语音助手欢迎送词

                                                #region 小度

                                                // One token is fetched per transition, and an empty
                                                // token skips this assistant. On op 1 with welcome
                                                // speech set, the welcome goes to each
                                                // comma-separated CUID. On op 0, each CUID gets
                                                // either a reset request, when IsPowerOffResetXiaoDu
                                                // is set, or the goodbye speech. Each send is
                                                // followed by a log message published on the
                                                // InvokeHttpInterface channel.
                                                if (!string.IsNullOrEmpty(host.XiaoDuCUID))
                                                {
                                                    var Token = SysOauth2Repository.GetXiaoDuToken();

                                                    if (!string.IsNullOrEmpty(Token))
                                                    {
                                                        if (op == 1 && !string.IsNullOrEmpty(host.SysHotel.WelcomeSpeech))
                                                        {
                                                            var tupobj = new Tuple<string, Host>(Token, host);
                                                            // The sends run on a thread-pool task with token and
                                                            // host passed as state, so the report is not held up
                                                            // by the HTTP calls. Exceptions inside the task are
                                                            // not observed here.
                                                            Task.Factory.StartNew(state =>
                                                            {
                                                                var tup = state as Tuple<string, Host>;

                                                                string TokenStr = tup.Item1;

                                                                Host hostInfo = tup.Item2;

                                                                string[] ids = hostInfo.XiaoDuCUID.Split(',');

                                                                string welcomespeech = hostInfo.SysHotel.WelcomeSpeech;

                                                                string hostcode1 = hostInfo.SysHotel.Code;

                                                                string roomnumber1 = hostInfo.RoomNumber;

                                                                foreach (var id in ids)
                                                                {
                                                                    Common.XiaoDuOperation.UploadWebhook(TokenStr, id, welcomespeech, hostcode1, roomnumber1);
                                                                    CommonEntity.Interface3Log log = new CommonEntity.Interface3Log();

                                                                    log.HotelCode = hostcode1;
                                                                    log.RoomNumber = roomnumber1;
                                                                    log.TriggerTime = System.DateTime.Now;
                                                                    log.CommandType = ChangLiangValue.XiaoDu;

                                                                    CommonEntity.WelcomeAction wa = new CommonEntity.WelcomeAction();
                                                                    wa.VoiceDeviceClass = "小度";
                                                                    wa.CUID = id;
                                                                    wa.CommandType = "欢迎词";

                                                                    log.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(wa) };

                                                                    string data = JsonConvert.SerializeObject(log);

                                                                    Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, data);
                                                                }

                                                            }, tupobj);
                                                        }
                                                        else if (op == 0)
                                                        {
                                                            // The reset branch takes precedence on op 0. When
                                                            // IsPowerOffResetXiaoDu is set, no goodbye speech is
                                                            // sent to this assistant even if one is configured.
                                                            if (host.SysHotel.IsPowerOffResetXiaoDu)
                                                            {
                                                                var tupobj = new Tuple<string, Host>(Token, host);

                                                                Task.Factory.StartNew(state =>
                                                                {

                                                                    var tup = state as Tuple<string, Host>;

                                                                    string TokenStr = tup.Item1;

                                                                    Host hostInfo = tup.Item2;

                                                                    string[] ids = hostInfo.XiaoDuCUID.Split(',');

                                                                    string welcomespeech = hostInfo.SysHotel.WelcomeSpeech;

                                                                    string hostcode1 = hostInfo.SysHotel.Code;

                                                                    string roomnumber1 = hostInfo.RoomNumber;
                                                                    foreach (var id in ids)
                                                                    {
                                                                        //触发设备重启程序
                                                                        Common.XiaoDuOperation.PostWebRequestToXiaoDu(TokenStr, id, new XiaoDuParamJson() { method = "reset" }, hostcode1, roomnumber1);
                                                                        CommonEntity.Interface3Log log = new CommonEntity.Interface3Log();

                                                                        log.HotelCode = hostcode1;
                                                                        log.RoomNumber = roomnumber1;
                                                                        log.TriggerTime = System.DateTime.Now;
                                                                        log.CommandType = ChangLiangValue.XiaoDu;

                                                                        CommonEntity.WelcomeAction wa = new CommonEntity.WelcomeAction();
                                                                        wa.VoiceDeviceClass = "小度";
                                                                        wa.CUID = id;
                                                                        wa.CommandType = "断电重置";

                                                                        log.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(wa) };

                                                                        string data = JsonConvert.SerializeObject(log);

                                                                        Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, data);
                                                                    }
                                                                }, tupobj);

                                                            }
                                                            else if (!string.IsNullOrEmpty(host.SysHotel.GoodbyeSpeech))
                                                            {
                                                                var tupobj = new Tuple<string, Host>(Token, host);

                                                                Task.Factory.StartNew(state =>
                                                                {
                                                                    var tup = state as Tuple<string, Host>;

                                                                    string TokenStr = tup.Item1;

                                                                    Host hostInfo = tup.Item2;

                                                                    string[] ids = hostInfo.XiaoDuCUID.Split(',');

                                                                    string goodbyespeech = hostInfo.SysHotel.GoodbyeSpeech;

                                                                    string hostcode1 = hostInfo.SysHotel.Code;

                                                                    string roomnumber1 = hostInfo.RoomNumber;

                                                                    foreach (var id in ids)
                                                                    {
                                                                        Common.XiaoDuOperation.UploadWebhook(TokenStr, id, goodbyespeech, hostcode1, roomnumber1);
                                                                        CommonEntity.Interface3Log log = new CommonEntity.Interface3Log();

                                                                        log.HotelCode = hostcode1;
                                                                        log.RoomNumber = roomnumber1;
                                                                        log.TriggerTime = System.DateTime.Now;
                                                                        log.CommandType = ChangLiangValue.XiaoDu;

                                                                        CommonEntity.WelcomeAction wa = new CommonEntity.WelcomeAction();
                                                                        wa.VoiceDeviceClass = "小度";
                                                                        wa.CUID = id;
                                                                        wa.CommandType = "欢送词";

                                                                        log.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(wa) };

                                                                        string data = JsonConvert.SerializeObject(log);

                                                                        Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, data);
                                                                    }
                                                                }, tupobj);
                                                            }
                                                        }
                                                    }
                                                }

                                                #endregion

                                                #region 天猫

                                                // For this assistant, each comma-separated entry
                                                // must hold two '&'-separated parts, such as "x&y",
                                                // which become the first two arguments of the push
                                                // data. An entry without '&' throws inside the task,
                                                // and the remaining entries are not sent. The
                                                // checkout branch on op 0 is chosen by the same
                                                // hotel flag, IsPowerOffResetXiaoDu.
                                                if (!string.IsNullOrEmpty(host.TianMaoCUID))
                                                {

                                                    #region 取电欢迎词

                                                    if (op == 1 && !string.IsNullOrEmpty(host.SysHotel.WelcomeSpeech))
                                                    {
                                                        // For hotel code 1197 the welcome is only logged and
                                                        // not sent.
                                                        if (host.SysHotel.Code.Equals("1197"))
                                                        {
                                                            //只测试消息下发
                                                            logger.Error($"天猫机器人调用：取电Flag= {op}, 房间号：{host.RoomNumber}");
                                                        }
                                                        else
                                                        {
                                                            Task.Factory.StartNew(state =>
                                                            {
                                                                Host hostInfo = state as Host;

                                                                string[] ids = hostInfo.TianMaoCUID.Split(',');

                                                                string welcomespeech = hostInfo.SysHotel.WelcomeSpeech;

                                                                string hostcode1 = hostInfo.SysHotel.Code;

                                                                string roomnumber1 = hostInfo.RoomNumber;

                                                                foreach (var id in ids)
                                                                {
                                                                    string url = "PushWelcome";

                                                                    string postdata = JsonConvert.SerializeObject(new TianMaoPushData<string, string, string>(id.Split('&')[0], id.Split('&')[1], welcomespeech));

                                                                    Common.TianMaoOperation.PostWebRequestToTianMao(url, postdata, hostcode1, roomnumber1);
                                                                    CommonEntity.Interface3Log log = new CommonEntity.Interface3Log();

                                                                    log.HotelCode = hostcode1;
                                                                    log.RoomNumber = roomnumber1;
                                                                    log.TriggerTime = System.DateTime.Now;
                                                                    log.CommandType = ChangLiangValue.TianMao;

                                                                    CommonEntity.WelcomeAction wa = new CommonEntity.WelcomeAction();
                                                                    wa.VoiceDeviceClass = "天猫";
                                                                    wa.CUID = id;
                                                                    wa.CommandType = "欢迎词";

                                                                    log.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(wa) };

                                                                    string data = JsonConvert.SerializeObject(log);

                                                                    Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, data);
                                                                }

                                                            }, host);
                                                        }
                                                    }
                                                    else if (op == 0) //离店
                                                    {
                                                        if (host.SysHotel.IsPowerOffResetXiaoDu)
                                                        {
                                                            Task.Factory.StartNew(state =>
                                                            {
                                                                Host hostInfo = state as Host;

                                                                string[] ids = hostInfo.TianMaoCUID.Split(',');

                                                                string welcomespeech = hostInfo.SysHotel.WelcomeSpeech;

                                                                string hostcode1 = hostInfo.SysHotel.Code;

                                                                string roomnumber1 = hostInfo.RoomNumber;

                                                                foreach (var id in ids)
                                                                {
                                                                    string url = "CheckoutWithAK";

                                                                    string postdata = JsonConvert.SerializeObject(new TianMaoCheckoutData<string, string>(id.Split('&')[0], id.Split('&')[1]));

                                                                    Common.TianMaoOperation.PostWebRequestToTianMao(url, postdata, hostcode1, roomnumber1);
                                                                    CommonEntity.Interface3Log log = new CommonEntity.Interface3Log();

                                                                    log.HotelCode = hostcode1;
                                                                    log.RoomNumber = roomnumber1;
                                                                    log.TriggerTime = System.DateTime.Now;
                                                                    log.CommandType = ChangLiangValue.TianMao;

                                                                    CommonEntity.WelcomeAction wa = new CommonEntity.WelcomeAction();
                                                                    wa.VoiceDeviceClass = "天猫";
                                                                    wa.CUID = id;
                                                                    wa.CommandType = "断电重置";

                                                                    log.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(wa) };

                                                                    string data = JsonConvert.SerializeObject(log);

                                                                    Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, data);
                                                                }

                                                            }, host);
                                                        }
                                                        else if (!string.IsNullOrEmpty(host.SysHotel.GoodbyeSpeech))
                                                        {
                                                            Task.Factory.StartNew(state =>
                                                            {
                                                                Host hostInfo = state as Host;

                                                                string[] ids = hostInfo.TianMaoCUID.Split(',');

                                                                string goodbyespeech = hostInfo.SysHotel.GoodbyeSpeech;

                                                                string hostcode1 = hostInfo.SysHotel.Code;

                                                                string roomnumber1 = hostInfo.RoomNumber;

                                                                foreach (var id in ids)
                                                                {
                                                                    string url = "PushWelcome";

                                                                    string postdata = JsonConvert.SerializeObject(new TianMaoPushData<string, string, string>(id.Split('&')[0], id.Split('&')[1], goodbyespeech));

                                                                    Common.TianMaoOperation.PostWebRequestToTianMao(url, postdata, hostcode1, roomnumber1);
                                                                    CommonEntity.Interface3Log log = new CommonEntity.Interface3Log();

                                                                    log.HotelCode = hostcode1;
                                                                    log.RoomNumber = roomnumber1;
                                                                    log.TriggerTime = System.DateTime.Now;
                                                                    log.CommandType = ChangLiangValue.TianMao;

                                                                    CommonEntity.WelcomeAction wa = new CommonEntity.WelcomeAction();
                                                                    wa.VoiceDeviceClass = "天猫";
                                                                    wa.CUID = id;
                                                                    wa.CommandType = "欢送词";

                                                                    log.ActionData = new HttpActionData() { RequestData = JsonConvert.SerializeObject(wa) };

                                                                    string data = JsonConvert.SerializeObject(log);

                                                                    Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, data);
                                                                }

                                                            }, host);
                                                        }
                                                    }

                                                    #endregion
                                                }

                                                #endregion

                                                #endregion
                                            }


                                            #region 气泵触发

                                            // The season lookup uses two memory-cache keys for 20
                                            // minutes. SeasonKey holds 0 when a season row was
                                            // found and cached, or 1 when none exists.
                                            // HotelSeasonKey holds the row itself.
                                            HotelSeason season = null;

                                            #region 做内存缓存

                                            string HotelSeasonKey = "Season_" + host.SysHotel.ID;

                                            #endregion

                                            string SeasonKey = "Season_WuKong" + host.SysHotel.ID;

                                            var key6 = Common.MemoryCacheHelper.Get(SeasonKey);

                                            int value6 = 1;

                                            if (key6 != null)
                                            {
                                                value6 = (int)key6;
                                            }

                                            // Only a flag of 0 reads the cached row, reloading it
                                            // if that entry expired on its own. A flag of 1, or no
                                            // flag at all, queries the repository every time, so a
                                            // hotel without a season row hits the database on each
                                            // transition.
                                            if (value6 == 0)
                                            {
                                                var key3 = Common.MemoryCacheHelper.Get(HotelSeasonKey);

                                                if (key3 != null)
                                                {
                                                    season = (HotelSeason)key3;
                                                }
                                                else
                                                {
                                                    season = HotelSeasonRepository.LoadByHotelID(host.SysHotel.ID);

                                                    if (season != null)
                                                    {
                                                        Common.MemoryCacheHelper.Set(SeasonKey, 0, DateTimeOffset.Now.AddMinutes(20));
                                                        Common.MemoryCacheHelper.Set(HotelSeasonKey, season, DateTimeOffset.Now.AddMinutes(20));
                                                    }
                                                    else
                                                    {
                                                        Common.MemoryCacheHelper.Set(SeasonKey, 1, DateTimeOffset.Now.AddMinutes(20));
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                season = HotelSeasonRepository.LoadByHotelID(host.SysHotel.ID);

                                                if (season != null)
                                                {
                                                    Common.MemoryCacheHelper.Set(SeasonKey, 0, DateTimeOffset.Now.AddMinutes(20));
                                                    Common.MemoryCacheHelper.Set(HotelSeasonKey, season, DateTimeOffset.Now.AddMinutes(20));
                                                }
                                                else
                                                {
                                                    Common.MemoryCacheHelper.Set(SeasonKey, 1, DateTimeOffset.Now.AddMinutes(20));
                                                }
                                            }

                                            if (season != null)
                                            {
                                                // Op 1 loads active air-control settings of type 2,
                                                // and op 0 loads those of type 3. The targets are
                                                // the host's active Air modals, and nothing is sent
                                                // unless both lists are non-empty.
                                                int type = op == 1 ? 2 : 3;

                                                var gasPumpList = HotelAirControlRepository.LoadAll(host.SysHotel.ID, type, true);

                                                var pModal = HostModalRepository.LoadByHostID(host.ID).Where(r => r.Modal.Type == DeviceType.Air && r.Modal.ActiveIndicator).ToList();

                                                if (gasPumpList.Count > 0 && pModal.Count > 0)
                                                {
                                                    PropertyInfo[] pis = typeof(Domain.HotelSeason).GetProperties();

                                                    foreach (var item in gasPumpList)
                                                    {
                                                        foreach (PropertyInfo pi in pis)
                                                        {
                                                            // The season property for the current month is found
                                                            // by name, such as Month7 in July. When its value
                                                            // equals the setting's Season, the thread sleeps
                                                            // DelayTime seconds and then every Air modal gets
                                                            // the command. The sleep holds up this report's
                                                            // processing, and the break moves on to the next
                                                            // setting.
                                                            if (pi.Name == "Month" + DateTime.Now.Month.ToString() && Convert.ToInt16(pi.GetValue(season, null)) == item.Season)
                                                            {
                                                                System.Threading.Thread.Sleep(item.DelayTime * 1000);

                                                                foreach (var hostModalInfo in pModal)
                                                                {
                                                                    Device device = new Device();
                                                                    device.Address = hostModalInfo.Modal.ModalAddress;
                                                                    device.AddressType = AddressType.DeviceAddress;
                                                                    device.Type = DeviceType.Air;
                                                                    device.Status = (byte)item.Status;
                                                                    device.Brightness = 0;
                                                                    device.Temperature = (byte)item.SettingTemp;
                                                                    device.FanSpeed = (byte)item.FanSpeed;
                                                                    device.Mode = (byte)item.Mode;
                                                                    device.Valve = 0;
                                                                    // AirExecMode packs status, mode, fan speed and set
                                                                    // temperature into one value. Example: Status 1,
                                                                    // Mode 2, FanSpeed 1 and SettingTemp 24 give 16384 +
                                                                    // 8192 + 1024 + 24 = 25624.
                                                                    device.AirExecMode = (item.Status << 14) + (item.Mode << 12) + (item.FanSpeed << 10) + item.SettingTemp;
                                                                    this.DeviceControlReceiver.Send(host, device);
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            #endregion

                                        }

                                        #endregion

                                        break;
                                }

                                #endregion

                                break;

                            case DeviceType.Freeze:
                                // As in the carbon branch, the switch value is bits 8–11 of
                                // StatusReceiver, taken from the high byte on a little-endian
                                // machine. A value of 1 marks the modal used, with op 1 when it
                                // was not used already.
                                byte[] values4 = BitConverter.GetBytes(pair.Value.StatusReceiver);

                                byte[] values5 = new byte[] { values4[1] };

                                BitArray bitPow4 = new BitArray(values5);

                                bool[] pows3 = bitPow4.Cast<bool>().Take(4).ToArray();

                                //开关
                                byte pow3 = Common.Tools.CombineBitsToByte(pows3[3], pows3[2], pows3[1], pows3[0]);
                                if (pow3 == 1)
                                {

                                    if (hostmodal.Status != (int)UseStatus.Use)
                                    {
                                        op = 1;
                                        hostmodal.Status = (int)UseStatus.Use;
                                    }

                                }
                                else if (pow3 == 2)
                                {

                                    if (hostmodal.Status != statusValue)
                                    {
                                        op = 0;
                                        hostmodal.Status = statusValue;
                                    }
                                }

                                break;
                            case DeviceType.Air:
                                // Air layout of the 16-bit value: bit 15 power, bits 13–14 mode,
                                // bits 11–12 fan speed, bit 10 valve, bits 5–9 set temperature,
                                // bits 0–4 room temperature. Example: 0xB71A (46874) gives power
                                // on, mode 1, speed 2, valve 1, set 24 and current 26.
                                var val3 = pair.Value.StatusReceiver;
                                statusValue = pair.Value.StatusReceiver >> 15;

                                int mode = (val3 >> 13) & 3;//模式

                                int speed = (val3 >> 11) & 3;//风速

                                int flag = (val3 >> 10) & 1;//风阀

                                int temp = (val3 >> 5) & 0x1F;

                                int currentTemp = val3 & 0x1F;

                                if (statusValue == 1)
                                {
                                    if (hostmodal.Status != (int)UseStatus.Use)
                                    {
                                        op = 1;
                                        hostmodal.Status = (int)UseStatus.Use;
                                        hostmodal.Brightness = 100;
                                    }

                                    #region 扭矩相关

                                    // ECO rules apply only while the cached modal at address
                                    // 004000001 of the same host has status 1. The rule list comes
                                    // from partition 1 under the hotel's LieECOKey, and a missing
                                    // or empty list does nothing.
                                    string LieECOCacheKey = $"{CacheKey.HostModalStatus_Prefix}_{host.ID}_004000001";

                                    int hotelId = host.SysHotel.ID;

                                    int hostid = host.ID;

                                    string hotelcode1 = host.SysHotel.Code;

                                    string roomnumber1 = host.RoomNumber;

                                    string ECOMission = CacheKey.LieECOKey + "_" + hotelId;

                                    var LieECOCache = Common.CSRedisCacheHelper.Get_Partition<CommonEntity.HostModal_Cache>(LieECOCacheKey, 2);

                                    if (LieECOCache != null)
                                    {
                                        int status = LieECOCache.Status;

                                        if (status == 1)
                                        {
                                            List<Domain.LieECO> data = null;

                                            var ECOData = Common.CSRedisCacheHelper.Get_Partition<List<Domain.LieECO>>(ECOMission, 1);

                                            if (ECOData != null)
                                            {
                                                data = ECOData;
                                            }

                                            if (data != null && data.Count > 0)
                                            {
                                                foreach (Domain.LieECO eco in data)
                                                {
                                                    var startTime = eco.StartTime;

                                                    var endTime = eco.EndTime;

                                                    // Start and end are "HH:mm" strings placed on
                                                    // today's date, and the check is inclusive at both
                                                    // ends. Example: 13:00–14:30 matches from 13:00:00
                                                    // to 14:30:00. A part that does not parse becomes 0,
                                                    // and a value without ':' throws.
                                                    var StartTimerequestData = startTime.Split(':');

                                                    var HoursTimeStart = 0;

                                                    Int32.TryParse(StartTimerequestData[0], out HoursTimeStart);

                                                    var MinuteTimeStart = 0;

                                                    Int32.TryParse(StartTimerequestData[1], out MinuteTimeStart);

                                                    var EndTimeData = endTime.Split(':');

                                                    var HoursTimeEnd = 0;

                                                    Int32.TryParse(EndTimeData[0], out HoursTimeEnd);

                                                    var MinuteTimeEnd = 0;

                                                    Int32.TryParse(EndTimeData[1], out MinuteTimeEnd);

                                                    int year = DateTime.Now.Year;

                                                    int month = DateTime.Now.Month;

                                                    int day = DateTime.Now.Day;

                                                    var timeWorkStart = new DateTime(year, month, day, HoursTimeStart, MinuteTimeStart, 0);

                                                    var timeWorkEnd = new DateTime(year, month, day, HoursTimeEnd, MinuteTimeEnd, 0);

                                                    if (DateTime.Now >= timeWorkStart && DateTime.Now <= timeWorkEnd)
                                                    {
                                                        var Delay = eco.DelayTime;

                                                        string missionKey = CacheKey.LieECOTask + "_" + hotelcode1 + "_" + roomnumber1;

                                                        // The target starts as the reported set point, and
                                                        // AbsValue replaces it when AbsEnable is set. When
                                                        // RelativeEnable is set and the reported set point
                                                        // differs from the cached one, mode 1 adds
                                                        // RelativeValue and mode 2 subtracts it, overriding
                                                        // the absolute value. Example: reported 24, cached
                                                        // 22, mode 1, RelativeValue 2 gives 26, and temp
                                                        // becomes 26, so the stored set point changes too.
                                                        int temptvalue = temp;

                                                        if (eco.AbsEnable)
                                                        {
                                                            var Relustvalue = eco.AbsValue;

                                                            temptvalue = Relustvalue;
                                                        }

                                                        if (eco.RelativeEnable)
                                                        {
                                                            var add = eco.RelativeValue;

                                                            if (hostmodal.AirConditionData.SettingTemp != temp)
                                                            {
                                                                if (mode == 1)
                                                                {
                                                                    temptvalue = temp + add;
                                                                }
                                                                else if (mode == 2)
                                                                {
                                                                    temptvalue = temp - add;
                                                                }
                                                                else
                                                                {
                                                                    temptvalue = temp;
                                                                }

                                                                temp = temptvalue;
                                                            }
                                                        }

                                                        // The task details are stored in partition 1 under a
                                                        // mission key made from hotel code and room. A
                                                        // KongTiaoTimer ending Delay minutes from now is
                                                        // posted as form field jsonData, and the response is
                                                        // ignored. Every matching rule sends its own
                                                        // request.
                                                        var taskextra = new LieECOTaskExtra();

                                                        taskextra.MissionKey = missionKey;
                                                        taskextra.HostNUMBER = hostnumber;
                                                        taskextra.MAC = macaddr;
                                                        taskextra.FanSpeed = speed;
                                                        taskextra.Mode = mode;
                                                        taskextra.ModalAddress = pair.Value.Address;
                                                        taskextra.SetTemperatureValue = temptvalue;

                                                        Common.CSRedisCacheHelper.Set_Partition<LieECOTaskExtra>(missionKey, taskextra, 1);

                                                        var requestTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                                        KongTiaoTimer kt = new KongTiaoTimer();

                                                        kt.HotelID = hotelId;

                                                        kt.HostID = hostid;

                                                        kt.HotelCode = hotelcode1;

                                                        kt.RoomNo = roomnumber1;

                                                        kt.MissonKey = missionKey;

                                                        kt.IsCancel = 0;

                                                        kt.CreateTime = requestTime;

                                                        kt.StartTime = requestTime;

                                                        kt.EndTime = DateTime.Now.AddMinutes(Delay).ToString("yyyy-MM-dd HH:mm:ss");

                                                        kt.CreateDate = DateTime.Now.ToString("yyyy-MM-dd");

                                                        CommonEntity.MissionRequestData requestData = new CommonEntity.MissionRequestData();

                                                        requestData.DelayTimer = Delay;
                                                        requestData.KT = kt;

                                                        var requestHttpData = JsonConvert.SerializeObject(requestData);

                                                        var httpClient = new RestSharp.RestClient(Missionsys_Address);

                                                        var request = new RestRequest("api/index", RestSharp.Method.POST);

                                                        logger.Error($"ECO系统发送了数据：{requestHttpData}{Missionsys_Address}" + "API/Index");

                                                        request.AddParameter("jsonData", requestHttpData);

                                                        httpClient.ExecuteAsync(request, response =>
                                                        {

                                                        });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                else
                                {
                                    // Power off clears status and brightness, with op 0, only when
                                    // the modal was not already unused.
                                    if (hostmodal.Status != (int)UseStatus.Unuse)
                                    {
                                        op = 0;
                                        hostmodal.Status = (int)UseStatus.Unuse;
                                        hostmodal.Brightness = 0;
                                    }
                                }

                                // Decoded air values are stored on every report, and the valve is
                                // stored as 1 when its bit is set or 2 otherwise. Set temperatures
                                // outside 16–32 are clamped: 0 or above 32 becomes 32, and 1–15
                                // becomes 16. Example: 35 after an ECO adjustment becomes 32. The
                                // room temperature is clamped the same way.
                                hostmodal.AirConditionData.AirStatus = statusValue;
                                hostmodal.AirConditionData.Mode = mode;
                                hostmodal.AirConditionData.FanSpeed = speed;
                                hostmodal.AirConditionData.Valve = (flag == 1 ? 1 : 2);
                                hostmodal.AirConditionData.UpdateTime = currentTime;
                                if (temp == 0 || temp > 32)
                                {
                                    hostmodal.AirConditionData.SettingTemp = 32;
                                }
                                else if (temp < 16)
                                {
                                    hostmodal.AirConditionData.SettingTemp = 16;
                                }
                                else
                                {
                                    hostmodal.AirConditionData.SettingTemp = temp;
                                }


                                if (currentTemp == 0 || currentTemp > 32)
                                {
                                    hostmodal.AirConditionData.CurrentTemp = 32;
                                }
                                else if (currentTemp < 16)
                                {
                                    hostmodal.AirConditionData.CurrentTemp = 16;
                                }
                                else
                                {
                                    hostmodal.AirConditionData.CurrentTemp = currentTemp;
                                }

                                break;
                            case DeviceType.Vrv:
                                // Vrv layout: bit 15 power, bits 13–14 mode, bit 12 valve, bits
                                // 6–11 set temperature, bits 0–5 room temperature. A zero
                                // temperature is stored as 32. No other clamping is applied, and
                                // fan speed is not updated.
                                statusValue = (pair.Value.StatusReceiver >> 15) & 1;

                                mode = (pair.Value.StatusReceiver >> 13) & 3;
                                flag = (pair.Value.StatusReceiver >> 12) & 1;

                                temp = (pair.Value.StatusReceiver >> 6) & 0x3F;

                                currentTemp = (pair.Value.StatusReceiver) & 0x3F;

                                if (statusValue == 1)
                                {
                                    if (hostmodal.Status != (int)UseStatus.Use)
                                    {
                                        op = 1;
                                        hostmodal.Status = (int)UseStatus.Use;
                                        hostmodal.Brightness = 100;
                                    }
                                }
                                else
                                {
                                    if (hostmodal.Status != (int)UseStatus.Unuse)
                                    {
                                        op = 0;
                                        hostmodal.Status = (int)UseStatus.Unuse;
                                        hostmodal.Brightness = 0;
                                    }
                                }

                                hostmodal.AirConditionData.SettingTemp = temp == 0 ? 32 : temp;
                                hostmodal.AirConditionData.Mode = mode;
                                hostmodal.AirConditionData.Valve = (flag == 1 ? 1 : 2);
                                hostmodal.AirConditionData.CurrentTemp = (currentTemp == 0 ? 32 : currentTemp);

                                break;

                            case DeviceType.Relay:
                                // For relays, a low byte of 1 is on, with brightness 100. Any
                                // other value is stored as the status with brightness 0, and op is
                                // 0 only on a change.
                                statusValue = pair.Value.StatusReceiver & 0xFF;

                                if (statusValue == 1)
                                {
                                    if (hostmodal.Status != (int)UseStatus.Use)
                                    {
                                        op = 1;
                                        hostmodal.Status = (int)UseStatus.Use;
                                        hostmodal.Brightness = 100;
                                    }
                                }
                                else
                                {
                                    if (hostmodal.Status != statusValue)
                                    {
                                        op = 0;
                                        hostmodal.Status = statusValue;
                                        hostmodal.Brightness = 0;
                                    }
                                }

                                break;

                            case DeviceType.ColorTemperature:
                                // Color temperature layout: low byte status, bits 12–15 light
                                // level, bits 8–11 mode, with the mode kept in
                                // AirConditionData.Mode. Example: 0x5301 gives on, level 5, mode
                                // 3. The level is refreshed on every on report, not only on a
                                // change.
                                statusValue = pair.Value.StatusReceiver & 0xFF;
                                int lightLevel = (pair.Value.StatusReceiver >> 12) & 0xF;
                                mode = (pair.Value.StatusReceiver >> 8) & 0xF;

                                if (statusValue == 1)
                                {
                                    if (hostmodal.Status != (int)UseStatus.Use)
                                    {
                                        op = 1;
                                        hostmodal.Status = (int)UseStatus.Use;
                                    }
                                    hostmodal.Brightness = lightLevel;
                                }
                                else
                                {
                                    if (hostmodal.Status != (int)UseStatus.Unuse)
                                    {
                                        op = 0;
                                        hostmodal.Status = (int)UseStatus.Unuse;
                                        hostmodal.Brightness = 0;
                                    }
                                }

                                hostmodal.AirConditionData.Mode = mode;

                                break;

                            case DeviceType.Hotel:

                                // The low byte is the status. For the modal with Sort 1, the
                                // host's LockStatus is synced to the raw status whenever the two
                                // differ, independent of op.
                                statusValue = pair.Value.StatusReceiver & 0xFF;

                                if (statusValue == 1)
                                {
                                    if (hostmodal.Status != (int)UseStatus.Use)
                                    {
                                        op = 1;
                                        hostmodal.Status = (int)UseStatus.Use;
                                    }
                                }
                                else
                                {
                                    if (hostmodal.Status != (int)UseStatus.Unuse)
                                    {
                                        op = 0;
                                        hostmodal.Status = (int)UseStatus.Unuse;
                                    }
                                }


                                #region SOP状态判断

                                if (hostmodal.Modal.Sort == 1)
                                {
                                    if (host.LockStatus != statusValue)
                                    {

                                        HostRepository.SetLockStatus(host, statusValue);
                                    }
                                }

                                #endregion

                                break;
                            case DeviceType.Dimming:
                                // Dimming layout: low byte status, high byte level. Status 3 is
                                // special: op 1, status 1, and the high byte stored as SettingTemp
                                // on every such report. Example: 0x1E03 gives SettingTemp 30.
                                // Other statuses update only on a change.
                                statusValue = pair.Value.StatusReceiver & 0xFF;
                                var brightness = (pair.Value.StatusReceiver & 0xFF00) >> 8;

                                if (statusValue == 1)
                                {
                                    if (hostmodal.Status != (int)UseStatus.Use)
                                    {
                                        op = 1;
                                        hostmodal.Status = (int)UseStatus.Use;
                                        hostmodal.Brightness = brightness;
                                    }
                                }
                                else
                                {
                                    if (statusValue == 3)
                                    {
                                        op = 1;
                                        hostmodal.Status = 1;

                                        hostmodal.AirConditionData.SettingTemp = brightness;
                                    }
                                    else if (hostmodal.Status != statusValue)
                                    {
                                        op = 0;
                                        hostmodal.Status = statusValue;
                                        hostmodal.Brightness = brightness;
                                    }
                                }

                                break;
                        }

                        #region 渲染数据Mysql

                        // The database row mirrors the cached state. Only the IDs and modal fields
                        // needed by the repository update are filled in.
                        HostModal hm = new HostModal();
                        hm.HostID = hostmodal.HostID;
                        hm.Status = hostmodal.Status;
                        hm.Brightness = hostmodal.Brightness;
                        hm.CurrentTemp = hostmodal.AirConditionData.CurrentTemp;
                        hm.FanSpeed = hostmodal.AirConditionData.FanSpeed;
                        hm.Mode = hostmodal.AirConditionData.Mode;
                        hm.SettingTemp = hostmodal.AirConditionData.SettingTemp;
                        hm.UpdateTime = hostmodal.UpdateTime;
                        hm.Valve = hostmodal.AirConditionData.Valve;
                        hm.Modal = new RoomTypeModal()
                        {
                            ID = hostmodal.Modal.ID,
                            Name = hostmodal.Modal.Name,
                            ModalAddress = hostmodal.Modal.ModalAddress,
                            ActiveIndicator = hostmodal.Modal.ActiveIndicator,
                            Sort = hostmodal.Modal.Sort
                        };
                        hm.Modal.RoomType = new RoomType() { ID = hostmodal.Modal.RoomTypeID };
                        hm.Modal.ID = hostmodal.Modal.ID;
                        hm.UpdateTime = currentTime;

                        try
                        {
                            // op 0 and op 1 each add a HostModalRecord for modals with
                            // ActiveIndicator, marking the end or the start of use. op 2 only
                            // updates the row. Failures to save a record are logged.
                            switch (op)
                            {
                                case 0:
                                    {
                                        // On turning off, the minutes since the last change are
                                        // added to Time before UpdateTime moves to now. Example:
                                        // on at 08:00 and off at 09:30 adds 90.
                                        if (hostmodal.UpdateTime.HasValue)
                                            hostmodal.Time += System.Convert.ToInt32((currentTime - hostmodal.UpdateTime.Value).TotalMinutes);

                                        hostmodal.UpdateTime = currentTime;

                                        hm.UpdateTime = currentTime;

                                        try
                                        {
                                            HostModalRepository.Update(hm);
                                        }
                                        catch (Exception ex)
                                        {
                                            logger.Error($"{hm.HostID}:{host.SysHotel.Code} {hostmodal.Modal.ModalAddress}");
                                        }

                                        if (hostmodal.Modal.ActiveIndicator)
                                        {
                                            HostModalRecord r = new HostModalRecord();
                                            r.HostID = host.ID;
                                            r.RoomNumber = host.RoomNumber;
                                            r.RoomTypeID = host.RoomType.ID;
                                            r.RoomTypeModalID = hostmodal.Modal.ID;
                                            r.ModalAddress = hostmodal.Modal.ModalAddress;
                                            r.StartTime = currentTime;
                                            r.Status = (int)UseStatus.Unuse;

                                            try
                                            {
                                                HostModalRecordRepository.Save(r);
                                            }
                                            catch (Exception ex1)
                                            {
                                                logger.Error("保存设备使用记录失败：" + ex1.ToString());
                                            }
                                        }
                                        break;
                                    }
                                case 1:
                                    {
                                        hostmodal.UpdateTime = currentTime;
                                        hm.UpdateTime = currentTime;

                                        try
                                        {
                                            HostModalRepository.Update(hm);
                                        }
                                        catch (Exception ex)
                                        {
                                            logger.Error($"{hm.HostID}:{host.SysHotel.Code} {hostmodal.Modal.ModalAddress}");
                                        }

                                        if (hostmodal.Modal.ActiveIndicator)
                                        {
                                            HostModalRecord r = new HostModalRecord();
                                            r.HostID = host.ID;
                                            r.RoomNumber = host.RoomNumber;
                                            r.RoomTypeID = host.RoomType.ID;
                                            r.RoomTypeModalID = hostmodal.Modal.ID;
                                            r.ModalAddress = hostmodal.Modal.ModalAddress;
                                            r.StartTime = currentTime;
                                            r.Status = (int)UseStatus.Use;

                                            try
                                            {
                                                HostModalRecordRepository.Save(r);
                                            }
                                            catch (Exception ex1)
                                            {
                                                logger.Error("保存设备使用记录失败：" + ex1.ToString());
                                            }
                                        }
                                        break;
                                    }
                                case 2:
                                    {
                                        hostmodal.UpdateTime = currentTime;

                                        //更新数据
                                        hm.UpdateTime = currentTime;

                                        try
                                        {
                                            HostModalRepository.Update(hm);
                                        }
                                        catch (Exception ex)
                                        {
                                            logger.Error($"{hm.HostID}:{host.SysHotel.Code} {hostmodal.Modal.ModalAddress}");
                                        }

                                        break;
                                    }
                            }

                            // After the database step, the hotel code is passed to LanJieData with
                            // the channel key "RoomStatus_ServerInfo". A failure there is logged
                            // with the host and address.
                            string channelKey = "RoomStatus_ServerInfo";

                            RCUHost.RCUHostCommon.tools.LanJieData(channelKey, hostcode);
                        }
                        catch (Exception ex)
                        {
                            logger.Error($"数据处理error: {ex.Message}");
                            logger.Error($"{hm.HostID}:{host.SysHotel.Code} {hostmodal.Modal.ModalAddress}");
                        }

                        // Every matched device is written back to partition 2, whether or not it
                        // changed, with the use time and change time set above.
                        Common.CSRedisCacheHelper.Set_Partition<CommonEntity.HostModal_Cache>(hostmodalkey, hostmodal, 2);

                        #endregion

                        // Only transitions are pushed to the hotel's device status URL. When the
                        // URL contains the substring "wangjile" in any case, only addresses
                        // 004000001, 004000002, 004000003 and 004000008 are pushed, and for others
                        // continue moves straight to the next device. The push runs on a task, and
                        // an off state sends zero for every reading.
                        if ((op == 0 || op == 1) && !string.IsNullOrEmpty(host.SysHotel.DeviceStatusPushURL))
                        {
                            if (host.SysHotel.DeviceStatusPushURL.ToLower().IndexOf("wangjile") > -1)
                            {
                                switch (hostmodal.Modal.ModalAddress)
                                {
                                    case "004000001":
                                    case "004000002":
                                    case "004000003":
                                    case "004000008":
                                        break;
                                    default:
                                        continue;
                                }
                            }

                            var tupobj = new Tuple<Host, HostModal_Cache>(host, hostmodal);

                            Task.Factory.StartNew(tupobj1 =>
                            {
                                var tup = tupobj1 as Tuple<Host, HostModal_Cache>;

                                MelmeRixResponse xzRoomStatus = new MelmeRixResponse();

                                xzRoomStatus.code = tup.Item1.SysHotel.Code;
                                xzRoomStatus.roomNumber = tup.Item1.RoomNumber;
                                xzRoomStatus.address = tup.Item2.Modal.ModalAddress;
                                xzRoomStatus.name = tup.Item2.Modal.Name;
                                xzRoomStatus.status = tup.Item2.Status;
                                if (xzRoomStatus.status == 1)
                                {
                                    xzRoomStatus.brightness = tup.Item2.Brightness;
                                    xzRoomStatus.currentTemp = tup.Item2.AirConditionData.CurrentTemp;
                                    xzRoomStatus.settingTemp = tup.Item2.AirConditionData.SettingTemp;
                                    xzRoomStatus.mode = tup.Item2.AirConditionData.Mode;
                                    xzRoomStatus.fanSpeed = tup.Item2.AirConditionData.FanSpeed;
                                    xzRoomStatus.valve = tup.Item2.AirConditionData.Valve;
                                }
                                else
                                {
                                    xzRoomStatus.brightness = 0;
                                    xzRoomStatus.currentTemp = 0;
                                    xzRoomStatus.settingTemp = 0;
                                    xzRoomStatus.mode = 0;
                                    xzRoomStatus.fanSpeed = 0;
                                    xzRoomStatus.valve = 0;
                                }

                                Common.MelmeRixOperation.ReportService(tup.Item1.SysHotel.DeviceStatusPushURL, xzRoomStatus);
                            }, tupobj);

                        }
                    }

                    #region 暂存黑名单

                    else
                    {
                        // With no modal in the cache or the database, a marker of 1 goes into
                        // partition 2 with a lifetime argument of 10. The filter at the top of the
                        // loop skips this address until the marker expires.
                        string cacheExist = CacheKey.HostModalStatus_BoolFilterPrefix + "_" + host.ID + "_" + pair.Value.Address;

                        Common.CSRedisCacheHelper.Set_PartitionWithTime<int>(cacheExist, 1, 10, 2);
                    }

                    #endregion

                }
            }

            CommonEntity.StepTongJi.SendInfo(5.0, "Task中的设备处理代码执行完毕", ContextMessageId, ismonitor);

            // The caller's dictionary is emptied here. Process has already built its handle string
            // before making this call.
            devices.Clear();
        }

        /// <summary>
        /// Tells whether voice messages are muted right now. DisableStartTime and DisableEndTime
        /// are "HH:mm", and either one empty gives false. A malformed value makes int.Parse throw,
        /// which is not caught here. The computed window counts only when IsWelcomeDisableTime is
        /// set; otherwise the result is false.
        /// </summary>
        private static bool SmartRobotDisable(Host host)
        {
            if (string.IsNullOrEmpty(host.DisableStartTime) || string.IsNullOrEmpty(host.DisableEndTime))
                return false;

            string e = host.DisableEndTime;

            string st = host.DisableStartTime;

            string st1 = st;

            var start = st1.Split(':');

            var end = e.Split(':');

            int hh = int.Parse(start[0]);

            int mm = int.Parse(start[1]);

            int nhh = int.Parse(end[0]);

            int nmm = int.Parse(end[1]);

            int year = DateTime.Now.Year;

            int month = DateTime.Now.Month;

            int day = DateTime.Now.Day;

            int hour = DateTime.Now.Hour;

            int minute = DateTime.Now.Minute;

            int s = DateTime.Now.Second;

            // Both bounds are placed on today's date with the current second, so the comparisons
            // work at minute precision.
            DateTime forbidstartTime = new DateTime(year, month, day, hh, mm, s);

            DateTime forbidendTime = new DateTime(year, month, day, nhh, nmm, s);

            bool flag = false;

            // A window within one day is inclusive at both ends. Example: 13:00–15:00 checked at
            // 14:20 gives true.
            if (forbidendTime >= forbidstartTime)
            {
                DateTime c = DateTime.Now;

                if (c >= forbidstartTime && c <= forbidendTime)
                {
                    flag = true;
                }
            }
            else
            {
                // When the end is before the start, the window runs overnight. Example:
                // 22:30–07:00 gives true at 23:10 (after the start, before 23:59:59) and at 06:00
                // (between midnight and the end), and false at 12:00.
                DateTime c = DateTime.Now;

                DateTime day1 = new DateTime(year, month, day, 23, 59, 59);

                DateTime day2 = new DateTime(year, month, day, 0, 0, 0);

                if ((c > forbidstartTime && c < day1) || (c >= day2 && c <= forbidendTime))
                {
                    flag = true;
                }
            }

            // IsWelcomeDisableTime switches the whole quiet period on or off. With it cleared,
            // messages are never muted by time.
            if (host.IsWelcomeDisableTime)
                return flag;
            else
                return false;

        }

        /// <summary>
        /// Sends a carbon event to FCS with the hotel's carbon UUID on every call. When a device
        /// status URL is set, a task also posts a status object with the fixed address "054000001",
        /// whose status is the decoded switch value.
        /// </summary>
        private static void CarbonDataSend(Host host, byte hhhg1)
        {
            //推送云模块
            string prppertyid = host.SysHotel.FCS_PropertyID;

            string PushModule = host.SysHotel.FCS_RCU_Device_Offline;

            string loginuri = host.SysHotel.FCSLoginUrl;

            string loginusername = host.SysHotel.FCSLoginUserName;

            string loginuserpassword = host.SysHotel.FCSLoginPassWord;

            string FCS_Carbon_UUID = host.SysHotel.FCS_Carbon_UUID;

            string FCS_SOS_UUID = host.SysHotel.FCS_SOS_UUID;

            string FCS_Clean_UUID = host.SysHotel.FCS_Clean_UUID;

            string FCS_MenCi_Open = host.SysHotel.FCS_MenCi_Open;

            string FCS_MenCi_Close = host.SysHotel.FCS_MenCi_Close;

            string FCS_RCU_CanUse = host.SysHotel.FCS_RCU_Online;

            string FCS_RCU_DisUse = host.SysHotel.FCS_RCU_Offline;

            // The location UUID comes from the host, while property, login and carbon UUID come
            // from its hotel.
            CommonEntity.RR.FCS_PushData(FCS_Carbon_UUID, host.FCS_locationUUID, prppertyid, loginuri, loginusername, loginuserpassword, host.SysHotel.Code, host.RoomNumber);

            if (!string.IsNullOrEmpty(host.SysHotel.DeviceStatusPushURL))
            {
                var tupobj = new Tuple<Host, byte>(host, hhhg1);

                Task.Factory.StartNew(tupobj1 =>
                {
                    var tup = tupobj1 as Tuple<Host, byte>;

                    MelmeRixResponse xzRoomStatus = new MelmeRixResponse();

                    xzRoomStatus.code = tup.Item1.SysHotel.Code;
                    xzRoomStatus.roomNumber = tup.Item1.RoomNumber;
                    xzRoomStatus.address = "054000001";
                    xzRoomStatus.name = "碳达人";
                    xzRoomStatus.status = tup.Item2;

                    CommonEntity.MyHttp.SendHttpData<MelmeRixResponse>(tup.Item1.SysHotel.DeviceStatusPushURL, xzRoomStatus);

                }, tupobj);


            }
        }

        /// <summary>
        /// For each fault, it first finds the modal at the fault's address and skips the fault if
        /// none exists. It also skips type 1 when OfflineDisplay is off, type 2 when
        /// LowPowerDisplay is off, and any modal not flagged Abnormal. Otherwise the per-address
        /// HostFaults row gets the value and time in the column for its type (1–5) and is saved or
        /// updated. A HostFaultRecords row is added, and the fault is posted to FaultPushURL when
        /// set. The dictionary is cleared afterwards.
        /// </summary>
        private void ProcessFaults(Host host, ConcurrentDictionary<string, FaultStaus> faults)
        {
            string hotelcode = host.SysHotel.Code;

            //推送云模块
            string prppertyid = host.SysHotel.FCS_PropertyID;

            string PushModule = host.SysHotel.FCS_RCU_Device_Offline;

            string loginuri = host.SysHotel.FCSLoginUrl;

            string loginusername = host.SysHotel.FCSLoginUserName;

            string loginuserpassword = host.SysHotel.FCSLoginPassWord;

            string FCS_Carbon_UUID = host.SysHotel.FCS_Carbon_UUID;

            string FCS_SOS_UUID = host.SysHotel.FCS_SOS_UUID;

            string FCS_Clean_UUID = host.SysHotel.FCS_Clean_UUID;

            string FCS_MenCi_Open = host.SysHotel.FCS_MenCi_Open;

            string FCS_MenCi_Close = host.SysHotel.FCS_MenCi_Close;

            string FCS_RCU_CanUse = host.SysHotel.FCS_RCU_Online;

            string FCS_RCU_DisUse = host.SysHotel.FCS_RCU_Offline;

            DateTime currentTime = DateTime.Now;

            bool IsNeedInsert = false;

            foreach (var fault in faults)
            {
                HostModal hostModal = HostModalRepository.Get(host.ID, fault.Value.FaultNo);
                if (hostModal == null ||
                    (fault.Value.Type == 1 && !hostModal.Modal.OfflineDisplay) ||
                    (fault.Value.Type == 2 && !hostModal.Modal.LowPowerDisplay) ||
                    !hostModal.Modal.Abnormal)
                {
                    continue;
                }

                HostFaults hostFaults = HostFaultsRepository.Get(host.ID, fault.Value.FaultNo);
                // A new row starts with dates of 1800-01-01, status columns at 0 and electric
                // quantity at 100. Types not yet reported therefore keep these values.
                if (hostFaults == null)
                {
                    IsNeedInsert = true;
                    hostFaults = new HostFaults();
                    hostFaults.HostID = host.ID;
                    hostFaults.Address = fault.Value.FaultNo;
                    hostFaults.AbnormalStatus = 0;
                    hostFaults.StatusDate = System.Convert.ToDateTime("1800-1-1");
                    hostFaults.AbnormalElectricQty = 100;
                    hostFaults.ElectricQtyDate = System.Convert.ToDateTime("1800-1-1");
                    hostFaults.Abnormal3 = 0;
                    hostFaults.Abnormal3Date = System.Convert.ToDateTime("1800-1-1");
                    hostFaults.Abnormal4 = 0;
                    hostFaults.Abnormal4Date = System.Convert.ToDateTime("1800-1-1");
                    hostFaults.Abnormal5 = 0;
                    hostFaults.Abnormal5Date = System.Convert.ToDateTime("1800-1-1");
                }
                switch (fault.Value.Type)
                {
                    case 1:
                        hostFaults.AbnormalStatus = fault.Value.Data;
                        hostFaults.StatusDate = currentTime;
                        // Type 1 also pushes the hotel's FCS_RCU_Device_Offline module to FCS, on
                        // every report of such a fault.
                        CommonEntity.RR.FCS_PushData(PushModule, host.FCS_locationUUID, prppertyid, loginuri, loginusername, loginuserpassword, host.SysHotel.Code, host.RoomNumber);
                        break;
                    case 2:
                        hostFaults.AbnormalElectricQty = fault.Value.Data;
                        hostFaults.ElectricQtyDate = currentTime;
                        break;
                    case 3:
                        hostFaults.Abnormal3 = fault.Value.Data;
                        hostFaults.Abnormal3Date = currentTime;
                        break;
                    case 4:
                        hostFaults.Abnormal4 = fault.Value.Data;
                        hostFaults.Abnormal4Date = currentTime;
                        break;
                    case 5:
                        hostFaults.Abnormal5 = fault.Value.Data;
                        hostFaults.Abnormal5Date = currentTime;
                        break;
                    // An unknown type resets the insert flag and skips saving, recording and
                    // pushing.
                    default:
                        IsNeedInsert = false;
                        continue;
                }

                if (IsNeedInsert)
                {
                    IsNeedInsert = false;
                    HostFaultsRepository.Save(hostFaults);
                }
                else
                    HostFaultsRepository.Update(hostFaults);

                HostFaultRecords hostFaultsRecords = new HostFaultRecords();
                hostFaultsRecords.HostID = host.ID;
                hostFaultsRecords.RoomNumber = host.RoomNumber;
                hostFaultsRecords.RoomTypeID = hostModal.Modal.RoomType.ID;
                hostFaultsRecords.RoomTypeModalID = hostModal.Modal.ID;
                hostFaultsRecords.ModalAddress = hostModal.Modal.ModalAddress;
                hostFaultsRecords.Type = fault.Value.Type;
                hostFaultsRecords.Value = fault.Value.Data;
                hostFaultsRecords.Date = currentTime;
                HostFaultRecordsRepository.Save(hostFaultsRecords);

                if (!string.IsNullOrEmpty(host.SysHotel.FaultPushURL))
                {
                    var result = new MelmeRixResponse()
                    {
                        code = host.SysHotel.Code,
                        roomNumber = host.RoomNumber,
                        address = hostModal.Modal.ModalAddress,
                        name = hostModal.Modal.Name,
                        status = hostModal.Status,
                        faultType = fault.Value.Type,
                        faultData = fault.Value.Data
                    };

                    var tupobj = new Tuple<string, MelmeRixResponse>(host.SysHotel.FaultPushURL, result);

                    // The post runs on a task. The returned data is not used, and only a fixed log
                    // line is written.
                    Task.Factory.StartNew(State =>
                    {
                        var tup = State as Tuple<string, MelmeRixResponse>;

                        var returnData = CommonEntity.MyHttp.SendHttpData<MelmeRixResponse>(tup.Item1, tup.Item2);

                        logger.Error("Fault Return:");

                    }, tupobj);
                }
            }
            // The caller's fault dictionary is emptied once every fault has been handled.
            faults.Clear();
        }

        /// <summary>
        /// Handles faults the same way but works from a SomeDeviceExistsData snapshot. It has no
        /// Abnormal check and no FCS push, and it does not clear the dictionary. Each push runs on
        /// a task that captures that iteration's host modal and fault.
        /// </summary>
        private void ProcessFaults_NEW(SomeDeviceExistsData host, ConcurrentDictionary<string, FaultStaus> faults)
        {
            DateTime currentTime = DateTime.Now;

            bool IsNeedInsert = false;

            foreach (var fault in faults)
            {
                HostModal hostModal = HostModalRepository.Get(host.HostID, fault.Value.FaultNo);

                if (hostModal == null ||
                    (fault.Value.Type == 1 && !hostModal.Modal.OfflineDisplay) ||
                    (fault.Value.Type == 2 && !hostModal.Modal.LowPowerDisplay))
                {
                    continue;
                }

                HostFaults hostFaults = HostFaultsRepository.Get(host.HostID, fault.Value.FaultNo);

                if (hostFaults == null)
                {
                    IsNeedInsert = true;
                    hostFaults = new HostFaults();
                    hostFaults.HostID = host.HostID;
                    hostFaults.Address = fault.Value.FaultNo;
                    hostFaults.AbnormalStatus = 0;
                    hostFaults.StatusDate = System.Convert.ToDateTime("1800-1-1");
                    hostFaults.AbnormalElectricQty = 100;
                    hostFaults.ElectricQtyDate = System.Convert.ToDateTime("1800-1-1");
                    hostFaults.Abnormal3 = 0;
                    hostFaults.Abnormal3Date = System.Convert.ToDateTime("1800-1-1");
                    hostFaults.Abnormal4 = 0;
                    hostFaults.Abnormal4Date = System.Convert.ToDateTime("1800-1-1");
                    hostFaults.Abnormal5 = 0;
                    hostFaults.Abnormal5Date = System.Convert.ToDateTime("1800-1-1");
                }

                switch (fault.Value.Type)
                {
                    case 1:

                        hostFaults.AbnormalStatus = fault.Value.Data;
                        hostFaults.StatusDate = currentTime;

                        break;
                    case 2:

                        hostFaults.AbnormalElectricQty = fault.Value.Data;
                        hostFaults.ElectricQtyDate = currentTime;

                        break;
                    case 3:

                        hostFaults.Abnormal3 = fault.Value.Data;
                        hostFaults.Abnormal3Date = currentTime;

                        break;
                    case 4:

                        hostFaults.Abnormal4 = fault.Value.Data;
                        hostFaults.Abnormal4Date = currentTime;

                        break;
                    case 5:

                        hostFaults.Abnormal5 = fault.Value.Data;
                        hostFaults.Abnormal5Date = currentTime;
                        break;

                    // An unknown fault type skips saving, recording and pushing for that entry.
                    default:
                        continue;
                }

                if (IsNeedInsert)
                {
                    IsNeedInsert = false;
                    HostFaultsRepository.Save(hostFaults);
                }
                else
                    HostFaultsRepository.Update(hostFaults);

                HostFaultRecords hostFaultsRecords = new HostFaultRecords();

                hostFaultsRecords.HostID = host.HostID;

                hostFaultsRecords.RoomNumber = host.RoomNumber;
                hostFaultsRecords.RoomTypeID = hostModal.Modal.RoomType.ID;
                hostFaultsRecords.RoomTypeModalID = hostModal.Modal.ID;
                hostFaultsRecords.ModalAddress = hostModal.Modal.ModalAddress;
                hostFaultsRecords.Type = fault.Value.Type;
                hostFaultsRecords.Value = fault.Value.Data;
                hostFaultsRecords.Date = currentTime;
                HostFaultRecordsRepository.Save(hostFaultsRecords);

                if (!string.IsNullOrEmpty(host.FaultPushURL))
                {
                    Task.Factory.StartNew(() =>
                    {
                        //推送故障数据
                        MelmeRixResponse xzRoomStatus = new MelmeRixResponse();

                        xzRoomStatus.code = host.HotelCode;
                        xzRoomStatus.roomNumber = host.RoomNumber;
                        xzRoomStatus.address = hostModal.Modal.ModalAddress;
                        xzRoomStatus.name = hostModal.Modal.Name;
                        xzRoomStatus.status = hostModal.Status;
                        xzRoomStatus.faultType = fault.Value.Type;
                        xzRoomStatus.faultData = fault.Value.Data;

                        Common.MelmeRixOperation.ReportService(host.FaultPushURL, xzRoomStatus);
                    });
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds a frame that holds only the header followed by two zero bytes, with FrameLength
        /// counting both. Example: a 20-byte header gives a 22-byte frame with FrameLength 22.
        /// </summary>
        private byte[] CreateRoomStatusRequestPacket()
        {
            int length;

            SystemHeader header = CreateSystemHeader();

            length = Common.StructConverter.SizeOf(header) + 2;

            header.FrameLength = (ushort)length;

            byte[] pkt = new byte[length];

            byte[] headerbytes = Common.StructConverter.StructToBytes(header);

            Array.Copy(headerbytes, 0, pkt, 0, headerbytes.Length);

            return pkt;
        }

        /// <summary>
        /// 解码房间状态
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private Status DecodeRoomStatus(Host host, Stream stream)
        {

            // Reads the payload in this order: SysLock, card type, door, a little-endian 16-bit
            // ElecQty and the host temperature. Then come a count and 13-byte air-condition
            // blocks, a count and 6-byte device entries (4-byte address, 16-bit status), and a
            // count and 6-byte faults (address, type, data). Any read past the end returns null.
            Status status = new Status();

            try
            {

                using (BinaryReader reader = new BinaryReader(stream))
                {
                    status.SysLock = reader.ReadBoolean();//9

                    status.CardType = reader.ReadByte();//10

                    status.Door = reader.ReadBoolean();//11

                    status.ElecQty = reader.ReadUInt16();//13

                    status.HostTemp = reader.ReadByte();//14

                    int count = reader.ReadByte();//15
                    for (int i = 0; i < count; i++)//N1
                    {
                        byte index = reader.ReadByte();//16
                        // A repeated air index or device address overwrites the earlier entry.
                        if (!status.AirConditions.ContainsKey(index))
                            status.AirConditions[index] = new AirConditionStatus();

                        status.AirConditions[index].AirNo = index;
                        status.AirConditions[index].CurrentTemp = reader.ReadSByte();
                        status.AirConditions[index].SettingTemp = reader.ReadSByte();
                        status.AirConditions[index].OnOff = reader.ReadBoolean();
                        status.AirConditions[index].Speed = reader.ReadByte();
                        status.AirConditions[index].Mode = reader.ReadByte();
                        status.AirConditions[index].Valve = reader.ReadByte();
                        status.AirConditions[index].CompensatoryTemp = ConvertCompensatoryTempToServer(reader.ReadByte());
                        status.AirConditions[index].KeepTemp = reader.ReadByte();
                        status.AirConditions[index].ColdHotMode = reader.ReadByte();
                        status.AirConditions[index].DeadTemp = reader.ReadByte();
                        status.AirConditions[index].HotDevition = reader.ReadByte();
                        status.AirConditions[index].ColdDevition = reader.ReadByte();
                    }

                    int dcount = reader.ReadByte();

                    for (int i = 0; i < dcount; i++)
                    {
                        var addr = reader.ReadBytes(4);//H4

                        var sts = reader.ReadUInt16();//H2

                        string dev = new DeviceAddress(addr).ToString();

                        if (!status.Devices.ContainsKey(dev))
                            status.Devices[dev] = new Device();

                        status.Devices[dev].Address = dev;

                        status.Devices[dev].StatusReceiver = sts;
                    }

                    int fcount = reader.ReadByte();

                    for (int i = 0; i < fcount; i++)
                    {
                        var dev = new DeviceAddress(reader.ReadBytes(4)).ToString();

                        var type = reader.ReadByte();

                        // Faults are keyed by address text plus type, so one address may carry
                        // several types. Example: one address reporting types 1 and 2 gives two
                        // entries.
                        if (!status.Faults.ContainsKey(dev + type.ToString()))
                            status.Faults[dev + type.ToString()] = new FaultStaus();

                        status.Faults[dev + type.ToString()].FaultNo = dev;

                        status.Faults[dev + type.ToString()].Type = type;

                        status.Faults[dev + type.ToString()].Data = reader.ReadByte();
                    }

                    return status;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes the same layout as DecodeRoomStatus but tolerates a truncated device or fault
        /// section and returns whatever was read before the error. It also applies the 25-device
        /// filter and reports the welcome-suppression pattern through the out parameter.
        /// </summary>
        private Status DecodeRoomStatus_NEW(Stream stream, string HostNumberOnly, out bool TakeCardTriggerWelcome, string hotelcode, string roomnum)
        {
            // Defaults to true, so every early exit, including the null returns, leaves welcomes
            // allowed.
            TakeCardTriggerWelcome = true;

            Status status = new Status();

            try
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    status.SysLock = reader.ReadBoolean();//9

                    status.CardType = reader.ReadByte();//10

                    status.Door = reader.ReadBoolean();//11

                    status.ElecQty = reader.ReadUInt16();//13

                    status.HostTemp = reader.ReadByte();//14

                    int count = reader.ReadByte();//15

                    for (int i = 0; i < count; i++)//N1
                    {
                        byte index = reader.ReadByte();//16

                        if (!status.AirConditions.ContainsKey(index))
                            status.AirConditions[index] = new AirConditionStatus();

                        status.AirConditions[index].AirNo = index;
                        status.AirConditions[index].CurrentTemp = reader.ReadSByte();
                        status.AirConditions[index].SettingTemp = reader.ReadSByte();
                        status.AirConditions[index].OnOff = reader.ReadBoolean();
                        status.AirConditions[index].Speed = reader.ReadByte();
                        status.AirConditions[index].Mode = reader.ReadByte();
                        status.AirConditions[index].Valve = reader.ReadByte();
                        status.AirConditions[index].CompensatoryTemp = ConvertCompensatoryTempToServer(reader.ReadByte());
                        status.AirConditions[index].KeepTemp = reader.ReadByte();
                        status.AirConditions[index].ColdHotMode = reader.ReadByte();
                        status.AirConditions[index].DeadTemp = reader.ReadByte();
                        status.AirConditions[index].HotDevition = reader.ReadByte();
                        status.AirConditions[index].ColdDevition = reader.ReadByte();
                    }

                    //读设备数量
                    int dcount = reader.ReadByte();

                    #region 水壶过滤

                    // For hotels outside NoFilterHotelCode, a device count of 0x19 (25) discards
                    // the report. A 5-second sliding memory flag is set for the host and null is
                    // returned, so Process skips caches and device handling. Welcomes for this
                    // host stay off while the flag lives.
                    if (!NoFilterHotelCode.Contains(hotelcode))
                    {
                        if (dcount == 0x19)
                        {
                            string PoolOverFlowKey1 = PoolOverFlowKey + "_" + HostNumberOnly;

                            Common.MemoryCacheHelper.SlideSet(PoolOverFlowKey1, 0, new TimeSpan(0, 0, 5));

                            return null;
                        }
                    }

                    #endregion

                    #region 读取设备数据
                    // positionValue tracks the end of the last complete device entry. If reading a
                    // device throws, the stream goes back there, and the fault section is read
                    // from that point.
                    var positionValue = reader.BaseStream.Position;

                    try
                    {

                        ushort value = 0;

                        for (int i = 0; i < dcount; i++)
                        {
                            var addr = reader.ReadBytes(4);//H4

                            var sts = reader.ReadUInt16();//H2

                            string dev = new RCUHost.Protocols.DeviceAddress(addr).ToString();

                            if (!status.Devices.ContainsKey(dev))
                                status.Devices[dev] = new RCUHost.Protocols.Device();

                            status.Devices[dev].Address = dev;

                            status.Devices[dev].StatusReceiver = sts;

                            positionValue = reader.BaseStream.Position;

                            value = sts;
                        }

                        // When every device address starts with "004000" and exactly 5 or 6
                        // devices were announced, the report is marked as not triggering a
                        // welcome. The check is skipped if a device read throws.
                        var exists = status.Devices.All(A => A.Key.StartsWith("004000"));

                        if (exists)
                        {
                            if (dcount == 5 || dcount == 6)
                            {
                                TakeCardTriggerWelcome = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reader.BaseStream.Position = positionValue;
                    }

                    #endregion

                    #region 读取故障数量

                    // Fault read errors are swallowed, and faults read before the error stay in
                    // the result.
                    try
                    {
                        var fcount = reader.ReadByte();

                        for (int i = 0; i < fcount; i++)
                        {
                            var dev = new DeviceAddress(reader.ReadBytes(4)).ToString();

                            var type = reader.ReadByte();

                            if (!status.Faults.ContainsKey(dev + type.ToString()))
                                status.Faults[dev + type.ToString()] = new FaultStaus();

                            status.Faults[dev + type.ToString()].FaultNo = dev;

                            status.Faults[dev + type.ToString()].Type = type;

                            status.Faults[dev + type.ToString()].Data = reader.ReadByte();
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    #endregion

                    return status;

                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The compensation temperature is a sign-magnitude byte in tenths: bit 7 is the sign and
        /// bits 0–6 the magnitude. Example: 0x19 gives 2.5 and 0x85 gives -0.5.
        /// </summary>
        private float ConvertCompensatoryTempToServer(byte temp)
        {
            float result = System.Convert.ToSingle((temp & 0x7F) / 10d);
            if ((temp & 128) != 0)
            {
                return -result;
            }
            return result;
        }
    }
}
