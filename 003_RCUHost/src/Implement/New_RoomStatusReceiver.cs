/*
 * Takes new-format room status frames from a room control host and turns them into cached device
 * state, database rows and outbound notifications. Process finds the Host in the memory cache or
 * the repository. It cuts out the payload between the system header and the two-byte CRC and
 * passes it to DecodeRoomStatus_NEW, which returns a Status holding device and fault dictionaries.
 * When decoding succeeds, the frame number, power, voltage and temperature go to Redis;
 * ProcessModal_NEW_NEW then updates scenes, device modals and pushes, and ProcessFaults records
 * faults. Device state is shared through Redis partition 2 keys built from host ID and device
 * address, and both processors clear the dictionaries they receive.
 */
using Domain;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Common;
using CommonEntity;
using Dao;
using log4net;
using Newtonsoft.Json;
using RCUHost.Protocols;
using RestSharp;

using RCUHost.RCUHostCommon;


namespace RCUHost.Implement
{
    /// <summary>
    /// Receiver for CommandType.NewRoomStatus frames. It has no constructor, so every repository
    /// and the device control receiver must be assigned through the public properties before the
    /// first frame arrives. Process and its helpers call them directly without checking for null.
    /// </summary>
    public class New_RoomStatusReceiver : GenericReceiverBase, RCUHost.Implement.IRoomStatusReceiver
    {
        private static ILog logger = LogManager.GetLogger(typeof(RoomStatusReceiver));

        /// <summary>
        /// Backing fields for the property-injected dependencies below; nothing in this class
        /// assigns them except the property setters.
        /// </summary>
        private IHostRepository hostRepository;
        private IHostModalRepository hostModalRepository;
        private IHostModalRecordRepository hostModalRecordRepository;
        private IHostFaultsRepository hostFaultsRepository;
        private IHostFaultRecordsRepository hostFaultRecordsRepository;
        private IHostSceneRepository hostSceneRepository;
        private IRoomTypeSceneRepository roomTypeSceneRepository;
        private ISysOauth2Repository sysOauth2Repository;
        private Dao.IRoomCardRepository roomCardRepository;
        private Dao.IRoomCardTypeRepository roomCardTypeRepository;
        private Dao.IHotelSeasonRepository hotelSeasonRepository;
        private Dao.IHotelAirControlRepository hotelAirControlRepository;
        /// <summary>
        /// Used only by the power switch branch, which sends air conditioner commands chosen from
        /// the hotel's season and air control settings.
        /// </summary>
        private IDeviceControlReceiver deviceControlReceiver;
        private Dao.ICarbonScene_SetRepository carbonSceneSetRepository;
        private Dao.ILieECORepository lieECORepository;

        /// <summary>
        /// Plain get/set wrappers over the fields above, so an external builder can inject each
        /// dependency after construction.
        /// </summary>
        public IHostRepository HostRepository { get => hostRepository; set => hostRepository = value; }
        public IHostModalRepository HostModalRepository { get => hostModalRepository; set => hostModalRepository = value; }
        public IHostModalRecordRepository HostModalRecordRepository { get => hostModalRecordRepository; set => hostModalRecordRepository = value; }
        public IHostFaultsRepository HostFaultsRepository { get => hostFaultsRepository; set => hostFaultsRepository = value; }
        public IHostFaultRecordsRepository HostFaultRecordsRepository { get => hostFaultRecordsRepository; set => hostFaultRecordsRepository = value; }
        public IHostSceneRepository HostSceneRepository { get => hostSceneRepository; set => hostSceneRepository = value; }
        public IRoomTypeSceneRepository RoomTypeSceneRepository { get => roomTypeSceneRepository; set => roomTypeSceneRepository = value; }
        public ISysOauth2Repository SysOauth2Repository { get => sysOauth2Repository; set => sysOauth2Repository = value; }
        public Dao.IRoomCardRepository RoomCardRepository { get => roomCardRepository; set => roomCardRepository = value; }
        public Dao.IRoomCardTypeRepository RoomCardTypeRepository { get => roomCardTypeRepository; set => roomCardTypeRepository = value; }
        public Dao.IHotelSeasonRepository HotelSeasonRepository { get => hotelSeasonRepository; set => hotelSeasonRepository = value; }
        public Dao.IHotelAirControlRepository HotelAirControlRepository { get => hotelAirControlRepository; set => hotelAirControlRepository = value; }
        public IDeviceControlReceiver DeviceControlReceiver { get => deviceControlReceiver; set => deviceControlReceiver = value; }

        public Dao.ICarbonScene_SetRepository CarbonScene_SetRepository { get => carbonSceneSetRepository; set => carbonSceneSetRepository = value; }
        public Dao.ILieECORepository ILieECORepository { get => lieECORepository; set => lieECORepository = value; }


        /// <summary>
        /// Prefix of the memory-cache key that DecodeRoomStatus_NEW sets for five seconds when it
        /// drops a frame reporting exactly 25 device entries.
        /// </summary>
        public static string PoolOverFlowKey = "PoolOverFlowKey";
        public static string TakeCardReportFlowKey = "TakeCardReportFlowKey";
        /// <summary>
        /// Base URL of the mission service that receives delayed air conditioner tasks from the ECO
        /// branch; both settings here are read from appSettings once, when the type is first used.
        /// </summary>
        public static string Missionsys_Address = ConfigurationManager.AppSettings["missionsys_address"];
        public static string MQTTInfo_report_url = ConfigurationManager.AppSettings["debug_log_report_url"].ToString();
        /// <summary>
        /// Hotel codes exempt from the 25-entry device count check in DecodeRoomStatus_NEW; the
        /// check compares the host's hotel code string against this list with Contains.
        /// </summary>
        public static string[] NoFilterHotelCode = new string[] {"1001", "1085", "1197", "2079" };

        /// <summary>
        /// Handles one frame. The host is looked up first because its protocol flag, hotel code and
        /// room number are needed both for the raw-data publish and for decoding. A null host ends
        /// the call before any Redis state is written. Exceptions from decoding or device
        /// processing are caught once at the bottom and logged with the hotel ID and room, so one
        /// bad frame does not escape the receiver.
        /// </summary>
        public override void Process(ReceiverContext context)
        {
            // Reports progress step 4 for this message ID so a monitor can follow the frame; steps
            // 4.1, 4.3 and 5 are sent further along the same path.
            CommonEntity.StepTongJi.SendInfo(4, "Task内部开始执行", context.MessageID, context.IsMonitor);
            string hostNumberOnly = context.SystemHeader.Value.HostNumber.ToString();
            string hotelcodeHostnumber = context.SystemHeader.Value.HostNumber.ToHotelCode().ToString();
            Host host = null;

            // One repository load fills two memory-cache keys that share the host number suffix.
            // The RoomStatus-prefixed one has the same text as the Redis key used by HostDataTake,
            // but the two live in different stores.
            var cacheKey = CacheKey.HostInfo_Key_HostNumber + "_" + hostNumberOnly;
            var cachekey_cacherefresh = CacheKey.RoomStatus_Prefix + "_" + hostNumberOnly;

            // A hit is cast with as, so a value of another type under this key yields a null host
            // and the frame is dropped further down.
            object state = MemoryCacheHelper.Get(cacheKey);

            if (state != null)
            {
                host = state as Host;
            }
            else
            {
                // On a miss the host is loaded by host number and stored under both keys before it
                // is used.
                var host1 = HostRepository.GetByHostNumber(hostNumberOnly, "");

                MemoryCacheHelper.SlideSet(cacheKey, host1);
                MemoryCacheHelper.SlideSet(cachekey_cacherefresh, host1);

                host = host1;
            }

            if (host != null)
            {
                // Hotels flagged for the new protocol get the raw frame republished on a Redis
                // channel as hex text, together with command type 1, hotel code, host number,
                // sender endpoint and receive time. This happens before decoding, so it also runs
                // for frames that later fail to decode.
                if (host.SysHotel.IsNewVersionProtocol)
                {
                    NewVersionHexData dto = new NewVersionHexData();
                    dto.CmdType = (byte)1;
                    dto.HotelCode = hotelcodeHostnumber;
                    dto.HostNumber = hostNumberOnly;
                    dto.RemoteEndPoint = context.RemoteEndPoint.ToString();
                    dto.CurrentTime = DateTime.Now;
                    dto.HexData = context.Data.ByteToString();
                    CSRedisCacheHelper.Publish("redis-rcu-registerdata", JsonConvert.SerializeObject(dto));
                }
            }
            // Per-host Redis keys written after a successful decode. Each is suffixed with the
            // host number, so every host keeps its own last frame number, power state, lock
            // voltage and board temperature.
            string frameNoCacheKey = CacheKey.HostFrameNo + "_" + hostNumberOnly;
            string powerSupplyCacheKey = CacheKey.PowerSupply + "_" + hostNumberOnly;
            string lockVoltageCacheKey = CacheKey.LockVoltage + "_" + hostNumberOnly;
            string hoststatustempCacheKey = CacheKey.HostTemp + "_" + hostNumberOnly;

            var LastFramNo = CSRedisCacheHelper.ForeverGet<UInt16>(frameNoCacheKey);
            // The null check comes after the publish block, which guards itself, and before the
            // try block, whose catch reads host fields for its log line.
            if (host == null)
            {
                return;
            }


            try
            {
                // The payload starts after the system header and stops two bytes before the end,
                // leaving out the CRC. Example: a 60-byte frame with a 20-byte header gives tail
                // 38, so the stream covers bytes 20 to 57.
                var SystemHeaderCount = Common.StructConverter.SizeOf(context.SystemHeader);
                var tail = context.Data.Length - SystemHeaderCount - 2;//去掉2位CRC校验位
                using (var datastream = new MemoryStream(context.Data, SystemHeaderCount, tail))
                {
                    bool triggerWelcome = true;
                    // The decoder overwrites triggerWelcome, setting it to false when the device
                    // list has 5 or 6 entries whose addresses all start with 004000. A null status
                    // means the fixed header part could not be read or the 25-entry filter dropped
                    // the frame, and then nothing below is stored.
                    var status = DecodeRoomStatus_NEW(datastream, hostNumberOnly, out triggerWelcome, host.SysHotel.Code, host.RoomNumber);
                    if (status != null)
                    {
                        // These four values are written only after a successful decode and have no
                        // expiry. Power supply is stored as the inverse of SysLock, so a frame
                        // with SysLock true records power as off.
                        Common.CSRedisCacheHelper.Forever<UInt16>(frameNoCacheKey, (UInt16)context.SystemHeader.Value.FrameNo);
                        Common.CSRedisCacheHelper.Forever<bool>(powerSupplyCacheKey, !status.SysLock);
                        Common.CSRedisCacheHelper.Forever<float>(lockVoltageCacheKey, (float)status.ElecQty);
                        Common.CSRedisCacheHelper.Forever<byte>(hoststatustempCacheKey, (byte)status.HostTemp);
                        CommonEntity.StepTongJi.SendInfo(4.1, "设置Host库信息", context.MessageID, context.IsMonitor);
                        // Devices are handled before faults, and each only when the decoder found
                        // any entries; each processor clears the dictionary it is given.
                        if (status.Devices != null && status.Devices.Count > 0)
                            ProcessModal_NEW_NEW(host, status.Devices, triggerWelcome, context.MessageID, context.IsMonitor);

                        if (status.Faults != null && status.Faults.Count > 0)
                            ProcessFaults(host, status.Faults);

                    }
                }
            }
            catch (Exception ex)
            {
                // The log line carries the hotel ID and room number; Redis values already written
                // for this frame stay in place.
                logger.Error(string.Format("更新酒店({0})客房({1})状态数据出错。", host.SysHotel.ID, host.RoomNumber), ex);
            }
        }

        /// <summary>
        /// Returns the host's summary record from Redis partition 2. On a miss it builds the record
        /// from the repository and stores it under the same key, so later calls skip the database.
        /// The repository is expected to return a host for the number, because every field is
        /// copied from it. The record captures the hotel push URLs, speeches, room card and room
        /// status as they were at load time.
        /// </summary>
        public SomeDeviceExistsData HostDataTake(ReceiverContext context)
        {
            string hostNumberOnly = context.SystemHeader.Value.HostNumber.ToString();

            string HostInfo_KEY = CacheKey.RoomStatus_Prefix + "_" + hostNumberOnly;

            // Partition 2 is also where ProcessModal_NEW_NEW keeps its per-device modal status
            // keys.
            var SomeDeviceExist= Common.CSRedisCacheHelper.Get_Partition<SomeDeviceExistsData>(HostInfo_KEY, 2);

            if (SomeDeviceExist == null)
            {
                // The hotel and room type values come from the loaded host's navigation objects.
                var host = HostRepository.GetByHostNumber(hostNumberOnly, "");

                SomeDeviceExistsData SomeDeviceExistsData = new SomeDeviceExistsData();

                SomeDeviceExistsData.IP = host.IP;
                SomeDeviceExistsData.MAC = host.MAC;
                SomeDeviceExistsData.HostNUMBER = hostNumberOnly;
                SomeDeviceExistsData.HostID = host.ID;
                SomeDeviceExistsData.HotelCode = host.SysHotel.Code;
                SomeDeviceExistsData.HotelID = host.SysHotel.ID;
                SomeDeviceExistsData.RoomTypeID = host.RoomType.ID;
                SomeDeviceExistsData.RoomNumber = host.RoomNumber;

                SomeDeviceExistsData.FrameNo = host.FrameNo;

                SomeDeviceExistsData.DeviceStatusPushURL = host.SysHotel.DeviceStatusPushURL;
                SomeDeviceExistsData.FaultPushURL = host.SysHotel.FaultPushURL;
                SomeDeviceExistsData.XiaoDuCUID = host.XiaoDuCUID;
                SomeDeviceExistsData.TianMaoCUID = host.TianMaoCUID;
                SomeDeviceExistsData.WelcomeSpeech = host.SysHotel.WelcomeSpeech;
                SomeDeviceExistsData.GoodbyeSpeech = host.SysHotel.GoodbyeSpeech;
                SomeDeviceExistsData.RoomCardData = host.RoomCard;
                SomeDeviceExistsData.RoomStatus = host.RoomStatus;

                // The record is cached only on this path, so fields changed later in the database
                // are not seen until the key is removed or replaced elsewhere.
                Common.CSRedisCacheHelper.Set_Partition<SomeDeviceExistsData>(HostInfo_KEY, SomeDeviceExistsData, 2);

                return SomeDeviceExistsData;
            }
            else
            {
                return SomeDeviceExist;
            }
        }
      
        /// <summary>
        /// Walks every reported device once and routes it by address. Scene addresses with more
        /// than one dot update HostScene rows and then skip to the next device. Addresses starting
        /// with 054 first go through carbon handling and then continue into the modal path. All
        /// other devices are matched to a cached HostModal and decoded by device type, then written
        /// back to Redis partition 2, persisted through HostModalRepository and optionally pushed
        /// out. nowTime is taken once, so every row written for this frame shares one timestamp.
        /// </summary>
        private void ProcessModal_NEW_NEW(
            Host host,
            ConcurrentDictionary<string, Device> devices,
            bool IsTriggerWelcomeMsg,
            string ContextMessageId,
            bool ismonitor
            )
        {
            // Hotel push settings are copied into locals once per frame and passed to the
            // RR.FCS_PushData and RR.FCS_CancelOrderJob calls further down.
            string locationUUID = host.FCS_locationUUID;
            string FCS_PropertyID = host.SysHotel.FCS_PropertyID;
            string FCS_RCU_Device_Offline = host.SysHotel.FCS_RCU_Device_Offline;
            string FCSLoginUrl = host.SysHotel.FCSLoginUrl;
            string FCSLoginUserName = host.SysHotel.FCSLoginUserName;
            string FCSLoginPassWord = host.SysHotel.FCSLoginPassWord;
            string FCS_Carbon_UUID = host.SysHotel.FCS_Carbon_UUID;
            string FCS_SOS_UUID = host.SysHotel.FCS_SOS_UUID;
            string FCS_Clean_UUID = host.SysHotel.FCS_Clean_UUID;
            string FCS_TouSu_UUID = host.SysHotel.FCS_TouSu_UUID;
            string FCS_MenCi_Open = host.SysHotel.FCS_MenCi_Open;
            string FCS_MenCi_Close = host.SysHotel.FCS_MenCi_Close;
            string FCS_RCU_Online = host.SysHotel.FCS_RCU_Online;
            string FCS_RCU_Offline = host.SysHotel.FCS_RCU_Offline;
            string LocalHost_HostNumber = host.HostNumber;
            string LocalHost_MAC = host.MAC;
            string LocalHost_Code = host.SysHotel.Code;
            string LocalHost_RoomNumber = host.RoomNumber;
            var nowTime = DateTime.Now;
            // saveScene marks a HostScene built from the room type template in this iteration, so
            // it is inserted with Save instead of Update; it is reset right after the insert.
            bool saveScene = false;

            CommonEntity.StepTongJi.SendInfo(4.3, "Task开始执行设备信息处理", ContextMessageId, ismonitor);
            // The dictionary key is the device address text produced by the decoder; each entry's
            // StatusReceiver is the raw 16-bit status word for that address.
            foreach (KeyValuePair<string, Device> device in devices)
            {
                // address_head starts at 1 for each device; the branches that decode the low byte
                // of StatusReceiver overwrite it.
                int address_head = 1;
                // An address with more than two dot-separated parts is treated as a scene. Scene
                // devices never reach the modal path, because the block ends with continue whether
                // or not the update succeeded.
                if (device.Value.Address.Split('.').Length > 2)
                {
                    try
                    {
                        // The scene row is looked up by host ID and the full scene address.
                        var scene = HostSceneRepository.Get(host.ID, device.Value.Address);

                        // A host with no scene row yet borrows the room type's scene template; if
                        // the room type has none either, the device is skipped entirely.
                        if (scene == null)
                        {
                            var templateScene = RoomTypeSceneRepository.Get(host.RoomType.ID, device.Value.Address);

                            if (templateScene == null)
                                continue;

                            saveScene = true;

                            // New rows start with status 2, zero accumulated minutes and the frame
                            // time as UpdateTime, so the timing logic below treats them as coming
                            // from status 2.
                            scene = new HostScene
                            {
                                HostID = host.ID,
                                Scene = templateScene,
                                Status = 2,
                                Time = 0,
                                UpdateTime = nowTime
                            };
                        }

                        // The low byte of the status word is the scene state.
                        address_head = device.Value.StatusReceiver & 0xFF;

                        // Time counts the minutes spent outside status 2. On leaving status 2,
                        // UpdateTime is set to now; further non-2 reports leave it alone. The next
                        // status 2 report then adds the elapsed minutes. Example: the scene leaves
                        // 2 at 10:00 and status 2 arrives at 10:45, so Time grows by 45.
                        switch (address_head)
                        {
                            case 2:
                                if (scene.Status == 2)
                                {
                                    scene.UpdateTime = nowTime;
                                }
                                else
                                {
                                    // Convert.ToInt32 rounds the fractional minutes to the nearest
                                    // whole number, rounding halves to even, rather than
                                    // truncating them.
                                    if (scene.UpdateTime != null)
                                        scene.Time += Convert.ToInt32((nowTime - scene.UpdateTime.Value).TotalMinutes);

                                    scene.UpdateTime = nowTime;
                                }
                                break;
                            default:
                                if (scene.Status == 2)
                                    scene.UpdateTime = nowTime;
                                break;
                        }

                        // The new state is stored only after the timing logic, which depends on
                        // comparing against the previous Status.
                        scene.Status = address_head;

                        if (saveScene)
                        {
                            saveScene = false;
                            // Only the first template-built scene of the frame sees saveScene
                            // true, and the flag is cleared before the next device is handled.
                            HostSceneRepository.Save(scene);
                        }
                        else
                        {
                            HostSceneRepository.Update(scene);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged per device, so one bad scene does not stop the rest of
                        // the frame.
                        logger.Error("ProcessModal_NEW_NEW: " + ex.Message);
                    }
                    continue;
                }


                // Carbon devices. No continue follows this block, so the same device then goes
                // through the modal filter and lookup below.
                if (device.Key.StartsWith("054"))
                {
                    try
                    {
                        // bytes[1] of the BitConverter output is the high byte of the status word
                        // on a little-endian machine. BitArray index 0 is that byte's least
                        // significant bit.
                        UInt16 status = device.Value.StatusReceiver;
                        byte[] bytes = BitConverter.GetBytes(status);
                        byte[] data = new byte[] { bytes[1] };

                        BitArray bits = new BitArray(data);

                        // The first group holds bits 0 to 3 of the high byte and the second holds
                        // bits 4 to 7.
                        var high_4bits = bits.Cast<bool>().Take(4).ToArray();
                        var low_4bits = bits.Cast<bool>().Skip(4).Take(4).ToArray();

                        // Each four-bit group is passed to Tools.CombineBitsToByte starting with
                        // its most significant bit. Example: for high byte 0x21, the first group
                        // carries the bits of 0x1 and the second those of 0x2.
                        byte data1 = Tools.CombineBitsToByte(high_4bits[3], high_4bits[2], high_4bits[1], high_4bits[0]);
                        byte data2 = Tools.CombineBitsToByte(low_4bits[3], low_4bits[2], low_4bits[1], low_4bits[0]);
                        string sendcommandname = "";
                        string sendcommandstatus = "";
                        // data1 values other than 1 and 2 are recorded as unknow.
                        if (data1 == 0x01)
                        {
                            sendcommandstatus = "open";
                        }
                        else if (data1 == 0x02)
                        {
                            sendcommandstatus = "close";
                        }
                        else
                        {
                            sendcommandstatus = "unknow";
                        }

                        // A data2 value other than 1 or 2 leaves the trigger source as an empty
                        // string.
                        if (data2 == 0x01)
                        {
                            sendcommandname = "brightness";
                        }
                        else if (data2 == 0x02)
                        {
                            sendcommandname = "temperature";
                        }

                        // The carbon push runs before the repository write and reports data1 as
                        // its status.
                        CarbonDataSend(host, data1);

                        // There is one carbon scene row per host. An existing row is overwritten
                        // with the latest trigger source, status and local time; otherwise a new
                        // row is added.
                        var carbonsceneset = CarbonScene_SetRepository.GetDataBy(host.ID);
                        if (carbonsceneset != null)
                        {
                            carbonsceneset.HostID = host.ID;
                            carbonsceneset.TriggerSource = sendcommandname;
                            carbonsceneset.Status = sendcommandstatus;
                            carbonsceneset.CreateTime = DateTime.Now.ToLocalTime();
                            CarbonScene_SetRepository.UpdateData(carbonsceneset);

                        }
                        else
                        {
                            var carbonscene = new CarbonScene();
                            carbonscene.HostID = host.ID;
                            carbonscene.TriggerSource = sendcommandname;
                            carbonscene.Status = sendcommandstatus;
                            carbonscene.CreateTime = DateTime.Now.ToLocalTime();
                            CarbonScene_SetRepository.Add(carbonscene);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged with the stack trace, and processing continues into
                        // the modal path for the same device.
                        logger.Error("CarbonVIP: " + ex.Message);
                        logger.Error(ex.StackTrace);
                    }

                }

                // A nonzero flag under this key means the address recently had no HostModal row.
                // The device is then skipped without touching the database until the flag set at
                // the bottom of the loop expires.
                string CacheKey_ModalFilter_BoolType = CacheKey.HostModalStatus_BoolFilterPrefix + "_" + host.ID + "_" + device.Value.Address;
                var CacheBoolValue = CSRedisCacheHelper.Get_Partition<int>(CacheKey_ModalFilter_BoolType, 2);
                if (CacheBoolValue != 0)
                    continue;

                // Modal state lives in Redis partition 2 under host ID and address.
                string cacheKey = CacheKey.HostModalStatus_Prefix + "_" + host.ID + "_" + device.Value.Address;
                var modal = CSRedisCacheHelper.Get_Partition<HostModal_Cache>(cacheKey, 2);
                // On a miss the state is rebuilt from HostModalRepository. Only the definition
                // fields are copied, and the rebuilt state starts with a new empty
                // AirConditionData; if the repository has no row either, modal stays null and the
                // else branch at the bottom sets the filter flag.
                if (modal == null)
                {
                    var modal1 = HostModalRepository.Get(host.ID, device.Value.Address);
                    if (modal1 != null)
                    {
                        modal = new HostModal_Cache
                        {
                            HostID = modal1.HostID,
                            ModalType = modal1.Modal.Type,
                            AirConditionData = new AirConditionData(),
                            Modal = new RoomTypeModalCache
                            {
                                RoomTypeID = modal1.Modal.RoomType.ID,
                                ID = modal1.Modal.ID,
                                Name = modal1.Modal.Name,
                                ModalAddress = modal1.Modal.ModalAddress,
                                ActiveIndicator = modal1.Modal.ActiveIndicator,
                                Sort = modal1.Modal.Sort
                            }
                        };
                    }
                    else
                        modal = null;

                }


                // Every case below edits the cached modal in place; the result is written back to
                // Redis and persisted after the switch.
                if (modal != null)
                {
                    switch (modal.ModalType)
                    {
                        // Dimmable and on/off loads report their level in the high byte. Nothing
                        // changes when the level equals the cached brightness; otherwise level 0
                        // sets status 2 and any other level sets status 1. Example: status word
                        // 0x6401 gives brightness 100 and status 1.
                        case DeviceType.Lamp:
                        case DeviceType.Light:
                        case DeviceType.DimmingLight:
                        case DeviceType.EnergySavingLamp:
                        case DeviceType.Socket:
                        case DeviceType.Curtain:
                        case DeviceType.MagneticValve:
                        case DeviceType.Reservior:
                        case DeviceType.DimmingScreenLight:
                            int brightness = device.Value.StatusReceiver >> 8;
                            if (modal.Brightness != brightness)
                            {
                                if (brightness == 0)
                                {
                                    modal.Status = 2;
                                    modal.Brightness = 0;
                                }
                                else
                                {
                                    modal.Status = 1;
                                    modal.Brightness = brightness;
                                }
                            }
                            break;
                        // Projectors are always marked on, and the whole 16-bit status word is
                        // stored as brightness.
                        case DeviceType.Projector:
                            modal.Status = 1;
                            modal.Brightness = device.Value.StatusReceiver;
                            break;
                        // For these types the low byte is the state: 1 is on, and any other value
                        // is stored as the status with brightness 0.
                        case DeviceType.Other:
                        case DeviceType.Heater:
                        case DeviceType.Airer:
                        case DeviceType.Privacy:
                        case DeviceType.ElectricFan:
                        case DeviceType.HumidityControl:
                        case DeviceType.Plug:
                        case DeviceType.CardSwitch:
                            address_head = device.Value.StatusReceiver & 0xFF;
                            string Operation_System = host.SysHotel.Code;
                            // Address 004000008 publishes an MQTT message on every report, on or
                            // off, to a topic ending in the hotel code. The payload carries hotel
                            // code, room, a device type label, trigger time and the raw low byte.
                            if (device.Value.Address.Equals("004000008"))//场景面板
                            {
                                Dictionary<string, string> MQTTmessage = new Dictionary<string, string>();
                                string MQTTreport_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                MQTTmessage.Add("hotelcode", host.SysHotel.Code);
                                MQTTmessage.Add("roomnum", host.RoomNumber);
                                MQTTmessage.Add("devicetype", "sos");
                                MQTTmessage.Add("triggertime", MQTTreport_time);
                                MQTTmessage.Add("status", address_head.ToString());
                                string MQTTstringvalue = JsonConvert.SerializeObject(MQTTmessage);
                                Common.BLWMQTT.MQTTPublishData("dordarel/sos/report/" + Operation_System, MQTTstringvalue);
                            }
                            try
                            {
                                // Address 004000022 writes diagnostic lines at Error level before
                                // the on/off handling.
                                if (device.Value.Address.Equals("004000022"))//启动机
                                {
                                    logger.Error("TCL Data:");
                                    logger.Error(modal.Modal.Name);
                                    logger.Error(LocalHost_Code);
                                    logger.Error(LocalHost_RoomNumber);
                                    logger.Error(modal.Modal.ModalAddress);
                                }
                                // The on branch runs the TV hooks and the RR.FCS_PushData calls,
                                // then marks the modal on with brightness 100. Each TV call
                                // depends on a hotel flag and on the modal name or address.
                                if (address_head == 1)
                                {
                                    if (host.SysHotel.IsUseSkyworthTV)
                                    {
                                        string hoteltv_code = host.SysHotel.Code;
                                        string roomnumber_tv = host.RoomNumber;
                                        // The first TV hook fires for a modal with this exact
                                        // name. Hotel code 1003 also gets a second call for modal
                                        // address 004000023.
                                        if (modal.Modal.Name.Equals("睡眠息屏"))
                                        {
                                            logger.Error("SkyWorthTV send data");
                                            SkyWorth.Invoke(hoteltv_code, host.RoomNumber, host.SysHotel.SkyworthTVauthCode, 1);
                                        }
                                        if (host.SysHotel.Code == "1003")
                                        {
                                            if (modal.Modal.ModalAddress.Equals("004000023"))
                                            {
                                                logger.Error("呼叫前台");
                                                SkyWorth.Invoke(hoteltv_code, host.RoomNumber, host.SysHotel.SkyworthTVauthCode, 4);

                                            }
                                        }
                                    }
                                    // The second TV hook passes the host's own client and skill
                                    // IDs, with one command for address 004000022 and another for
                                    // modal address 004000023.
                                    if (host.SysHotel.IsUseTCLTV)
                                    {
                                        string hoteltv_code = host.SysHotel.Code;
                                        string roomnumber_tv = host.RoomNumber;
                                        string TCL_CUID = host.TCLCUID;
                                        string TCL_SkillID = host.TCLSkillID;
                                        if (device.Value.Address.Equals("004000022"))//启动机
                                        {
                                            TCLCommon.SendData(hoteltv_code, roomnumber_tv, TCL_CUID, TCL_SkillID, "SLEEP", 0);
                                        }
                                        if (modal.Modal.ModalAddress.Equals("004000023"))
                                        {
                                            TCLCommon.SendData(hoteltv_code, roomnumber_tv, TCL_CUID, TCL_SkillID, "SIP", 0);
                                        }
                                    }
                                    modal.Status = 1;
                                    modal.Brightness = 100;
                                    if (modal.Modal.ModalAddress.Equals("004000008"))//场景面板
                                    {
                                        RR.FCS_PushData(FCS_SOS_UUID, locationUUID, FCS_PropertyID, FCSLoginUrl, FCSLoginUserName, FCSLoginPassWord, LocalHost_Code, LocalHost_RoomNumber, "", "");
                                    }
                                    // The clean push is sent only while the per-host counter in
                                    // Redis partition 2 reads 0.
                                    if (modal.Modal.ModalAddress.Equals("004000003"))//清洁
                                    {
                                        string cachekey = CacheKey.CleanFCS_TriggerCount + "_" + LocalHost_HostNumber;
                                        var flowKeyValue = Common.CSRedisCacheHelper.Get_Partition<int>(cachekey, 2);
                                        if (flowKeyValue == 0)
                                        {

                                            RR.FCS_PushData(FCS_Clean_UUID, locationUUID, FCS_PropertyID, FCSLoginUrl, FCSLoginUserName, FCSLoginPassWord, LocalHost_Code, LocalHost_RoomNumber, "", LocalHost_HostNumber);
                                        }
                                    }
                                    if (modal.Modal.ModalAddress.Equals("004000004"))//投诉
                                    {
                                        RR.FCS_PushData(FCS_TouSu_UUID, locationUUID, FCS_PropertyID, FCSLoginUrl, FCSLoginUserName, FCSLoginPassWord, LocalHost_Code, LocalHost_RoomNumber, "", "");
                                    }
                                }
                                else
                                {
                                    // Turning the clean address off reads the order stored in
                                    // Redis partition 3 under the room's location UUID, passes it
                                    // to RR.FCS_CancelOrderJob and then deletes the key.
                                    if (modal.Modal.ModalAddress.Equals("004000003"))//清洁
                                    {
                                        //清除Redis 
                                        var currentordevalue = Common.CSRedisCacheHelper.Get_Partition<string>(CacheKey.FCSRoom_Mapping_Order + "_" + locationUUID, 3);
                                        logger.Error("FCS 取消清理" + currentordevalue);
                                        RR.FCS_CancelOrderJob(locationUUID, FCS_PropertyID, FCSLoginUrl, FCSLoginUserName, FCSLoginPassWord, LocalHost_Code, LocalHost_RoomNumber, currentordevalue);
                                        Common.CSRedisCacheHelper.Del_Partition(CacheKey.FCSRoom_Mapping_Order + "_" + locationUUID, 3);
                                    }
                                    modal.Status = address_head;
                                    modal.Brightness = 0;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception from the hooks above is logged with hotel code and
                                // room. The modal keeps whatever status was set before the failure
                                // and is still cached below.
                                logger.Error("取电数据有异常： " + host.SysHotel.Code + "," + host.RoomNumber + " Msg:" + ex.Message);
                            }
                            // The state is saved here, before the address-specific actions, one of
                            // which can sleep for a configured delay.
                            Common.CSRedisCacheHelper.Set_Partition<HostModal_Cache>(cacheKey, modal, 2);

                            // This switch uses the modal's own address, which matches the device
                            // address the modal was loaded for.
                            switch (modal.Modal.ModalAddress)
                            {
                                // Door sensor: low byte 1 means open. Only a change from the
                                // host's last DoorLockStatus sends a push, with the open or close
                                // UUID, and the new value is kept on the in-memory Host object.
                                case "004000013":
                                    bool isDoorOpen = address_head == 0x01 ? true : false;
                                    if (host.DoorLockStatus != isDoorOpen)
                                    {
                                        host.DoorLockStatus = isDoorOpen;
                                        if (isDoorOpen)
                                        {
                                            RR.FCS_PushData(FCS_MenCi_Open, locationUUID, FCS_PropertyID, FCSLoginUrl,
                                            FCSLoginUserName, FCSLoginPassWord, LocalHost_Code, LocalHost_RoomNumber, "", "");
                                        }
                                        else
                                        {
                                            RR.FCS_PushData(FCS_MenCi_Close, locationUUID, FCS_PropertyID, FCSLoginUrl,
                                                FCSLoginUserName, FCSLoginPassWord, LocalHost_Code, LocalHost_RoomNumber, "", "");
                                        }
                                    }
                                    break;
                                // Power switch. The hotel's season settings are cached in memory
                                // for 20 minutes, together with a flag: 0 means a season was found
                                // and cached, 1 means none was found. A missing flag counts as 1,
                                // which forces a repository query.
                                case "004000001":// 取电开关
                                    Domain.HotelSeason season = null;
                                    string _season_hotelid = "Season_" + host.SysHotel.ID;
                                    var firstconnect_wu = $"Season_WuKong{host.SysHotel.ID}";
                                    var meetFilterThreshold_wu = MemoryCacheHelper.Get(firstconnect_wu);

                                    int meetFilterThresholdValue_wu = 1;
                                    if (meetFilterThreshold_wu != null)
                                    {
                                        meetFilterThresholdValue_wu = (int)meetFilterThreshold_wu;
                                    }

                                    // With flag 0 the cached season is used, and it is reloaded
                                    // only when that entry has expired on its own.
                                    if (meetFilterThresholdValue_wu == 0)
                                    {
                                        var _season_state = MemoryCacheHelper.Get(_season_hotelid);

                                        if (_season_state != null)
                                        {
                                            season = (HotelSeason)_season_state;
                                        }
                                        else
                                        {
                                            season = HotelSeasonRepository.LoadByHotelID(host.SysHotel.ID);

                                            if (season != null)
                                            {
                                                MemoryCacheHelper.Set(firstconnect_wu, 0, DateTimeOffset.Now.AddMinutes(20));
                                                MemoryCacheHelper.Set(_season_hotelid, season, DateTimeOffset.Now.AddMinutes(20));
                                            }
                                            else
                                            {
                                                MemoryCacheHelper.Set(firstconnect_wu, 1, DateTimeOffset.Now.AddMinutes(20));
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // Each repository load refreshes both the flag and the
                                        // season entry with a new 20-minute expiry.
                                        season = HotelSeasonRepository.LoadByHotelID(host.SysHotel.ID);

                                        if (season != null)
                                        {
                                            MemoryCacheHelper.Set(firstconnect_wu, 0, DateTimeOffset.Now.AddMinutes(20));
                                            MemoryCacheHelper.Set(_season_hotelid, season, DateTimeOffset.Now.AddMinutes(20));
                                        }
                                        else
                                        {
                                            MemoryCacheHelper.Set(firstconnect_wu, 1, DateTimeOffset.Now.AddMinutes(20));
                                        }
                                    }

                                    // Nothing further happens for a hotel without season settings.
                                    if (season != null)
                                    {
                                        // The air control set asked for is 2 while the power
                                        // switch is on and 3 otherwise.
                                        int season2 = modal.Status == 1 ? 2 : 3;

                                        var Aircontrols = HotelAirControlRepository.LoadAll(host.SysHotel.ID, season2, true);

                                        // Only this host's air conditioner modals with
                                        // ActiveIndicator set are targeted, and nothing is sent if
                                        // either list is empty.
                                        var modals1 = HostModalRepository.LoadByHostID(host.ID).Where(r => r.Modal.Type == DeviceType.AirConditioner && (r.Modal.ActiveIndicator == true)).ToList();

                                        if (Aircontrols.Count > 0 && modals1.Count > 0)
                                        {
                                            // Reflection finds the HotelSeason property named
                                            // Month plus the current month number, such as Month7
                                            // in July, and compares its value with each air
                                            // control's Season. For each match the thread sleeps
                                            // DelayTime seconds and then sends one command per air
                                            // conditioner. The break ends the property scan, so
                                            // each air control sends at most one round.
                                            Type type = typeof(HotelSeason);

                                            PropertyInfo[] fields = type.GetProperties();

                                            foreach (var item in Aircontrols)
                                            {
                                                foreach (var field in fields)
                                                {

                                                    string name = field.Name;

                                                    if (name == ("Month" + DateTime.Now.Month) && Convert.ToInt16(field.GetValue(season, null)) == item.Season)
                                                    {
                                                        // Sleeping blocks this call, so the remaining
                                                        // devices of the frame wait for every matching delay
                                                        // in turn.
                                                        System.Threading.Thread.Sleep(item.DelayTime * 1000);

                                                        foreach (var modal1 in modals1)
                                                        {
                                                            Device device1 = new Device();
                                                            device1.Address = modal1.Modal.ModalAddress;
                                                            device1.AddressType = AddressType.DeviceAddress;
                                                            device1.Type = DeviceType.AirConditioner;
                                                            device1.Status = (byte)item.Status;
                                                            device1.Brightness = 0;
                                                            device1.Temperature = (byte)item.SettingTemp;
                                                            device1.FanSpeed = (byte)item.FanSpeed;
                                                            device1.Mode = (byte)item.Mode;
                                                            device1.Valve = 0;
                                                            // AirExecMode packs status from bit 14, mode from
                                                            // bit 12, fan speed from bit 10 and temperature in
                                                            // the low bits. Example: status 1, mode 2, speed 3
                                                            // and temperature 24 give 16384 + 8192 + 3072 + 24 =
                                                            // 27672.
                                                            device1.AirExecMode = (item.Status << 14) + (item.Mode << 12) + (item.FanSpeed << 10) + item.SettingTemp;

                                                            this.DeviceControlReceiver.Send(host, device1);
                                                        }

                                                        break;
                                                    }

                                                }
                                            }

                                        }

                                    }

                                    break;
                                default:
                                    break;
                            }
                            break;
                        // Only the lower four bits of the high byte are read, the same way as in
                        // the carbon path. A value of 1 sets status on, 2 takes the current
                        // address_head value, and other values leave the modal unchanged.
                        // Brightness is not touched.
                        case DeviceType.ErtongFanMaoKongTiao:
                            byte[] ertong_bytes = BitConverter.GetBytes(device.Value.StatusReceiver);
                            BitArray ertong_bits = new BitArray(new byte[] { ertong_bytes[1] });
                            var ertong_high_4bits = ertong_bits.Cast<bool>().Take(4).ToArray();

                            byte hhhg1_high = Tools.CombineBitsToByte(ertong_high_4bits[3], ertong_high_4bits[2], ertong_high_4bits[1], ertong_high_4bits[0]);

                            if (hhhg1_high == 0x01)
                            {
                                if (modal.Status != 1)
                                {
                                    modal.Status = 1;
                                }
                            }
                            else if (hhhg1_high == 0x02)
                            {
                                if (modal.Status != address_head)
                                {
                                    modal.Status = address_head;
                                }
                            }

                            break;
                        case DeviceType.AirConditioner:
                            // Bit layout of the report word. Bit 15 is on/off, mode is read from
                            // bits 13–14, speed from bits 11–12, the valve from bit 10, the
                            // setting temperature from bits 5–9 and the current temperature from
                            // bits 0–4. Example: 0xBB5A decodes as on, mode 1, speed 3, valve 0,
                            // setting 26, current 26.
                            UInt16 value = device.Value.StatusReceiver;

                            int onOff = value >> 15;
                            int mode = (value >> 13 & 0x03);
                            int speed = (value >> 11 & 0x03);
                            int valve = (value >> 10 & 0x01);
                            int settingTemp = (value >> 5 & 0x1F);
                            int currentTemp = (value & 0x1F);

                            // When the unit is on and the cached power switch modal at 004000001
                            // is also on, the hotel's ECO rules are read from Redis partition 1.
                            // Each rule whose time window contains the current time schedules a
                            // delayed task.
                            if (onOff == 1)
                            {
                                modal.Status = 1;
                                modal.Brightness = 100;

                                string keys = CacheKey.HostModalStatus_Prefix + "_" + host.ID + "_" + "004000001";

                                // A missing power switch entry in the cache skips the ECO rules,
                                // the same as a switch that is off.
                                var H_modal = Common.CSRedisCacheHelper.Get_Partition<HostModal_Cache>(keys, 2);
                                if (H_modal != null)
                                {
                                    var Guaiding_modal = H_modal.Status;

                                    if (Guaiding_modal == 1)
                                    {

                                        var hotelid = host.SysHotel.ID;
                                        var hostid = host.ID;
                                        Operation_System = host.SysHotel.Code;
                                        var Operation_Room = host.RoomNumber;

                                        string _pre_AirConditionCacheKey = CacheKey.LieECOKey + "_" + hotelid;
                                        List<LieECO> this_list = null;
                                        List<LieECO> _LieECOData = CSRedisCacheHelper.Get_Partition<List<LieECO>>(_pre_AirConditionCacheKey, 1);
                                        if (_LieECOData != null)
                                        {
                                            this_list = _LieECOData;
                                        }
                                        if (this_list != null && this_list.Count > 0)
                                        {
                                            foreach (var obj in this_list)
                                            {
                                                // Start and end are split around a colon into hour
                                                // and minute, and an unparsable part becomes 0. A
                                                // value with no colon throws, which ends this
                                                // frame's device loop inside Process's catch. The
                                                // window is built on today's date, so an end earlier
                                                // than the start never matches.
                                                string currentIntime = obj.StartTime;
                                                string currentOuttime = obj.EndTime;
                                                string[] kk_intimetwo = currentIntime.Split(':');
                                                int shh_in = 0;
                                                int.TryParse(kk_intimetwo[0], out shh_in);
                                                int sm_in = 0;
                                                int.TryParse(kk_intimetwo[1], out sm_in);

                                                string[] kk_outtimetwo = currentOuttime.Split(':');
                                                int shh_out = 0;
                                                int.TryParse(kk_outtimetwo[0], out shh_out);
                                                int sm_out = 0;
                                                int.TryParse(kk_outtimetwo[1], out sm_out);

                                                var nowdt = DateTime.Now;
                                                DateTime currDate_in = new DateTime(nowdt.Year, nowdt.Month, nowdt.Day, shh_in, sm_in, 0);
                                                DateTime currDate_out = new DateTime(nowdt.Year, nowdt.Month, nowdt.Day, shh_out, sm_out, 0);
                                                if (DateTime.Now >= currDate_in && DateTime.Now <= currDate_out)
                                                {
                                                    var delaytime = obj.DelayTime;
                                                    string _currentkey = CacheKey.LieECOTask + "_" + Operation_System + "_" + Operation_Room;

                                                    // The target starts as the reported setting, and an
                                                    // absolute rule replaces it. A relative rule applies
                                                    // only when the reported setting differs from the
                                                    // cached one: mode 1 adds the offset, mode 2
                                                    // subtracts it, and other modes keep the reported
                                                    // value. When the relative rule applies, its result
                                                    // also replaces settingTemp and overrides any
                                                    // absolute value. Example: reported 24, offset 2,
                                                    // mode 1 gives 26.
                                                    var Authesettingtask = settingTemp;

                                                    if (obj.AbsEnable == true)
                                                    {
                                                        var abstempvalue = obj.AbsValue;
                                                        Authesettingtask = abstempvalue;
                                                    }

                                                    if (obj.RelativeEnable == true)
                                                    {
                                                        var relative_tempvalue = obj.RelativeValue;

                                                        if (modal.AirConditionData.SettingTemp != settingTemp)
                                                        {
                                                            if (mode == 1)
                                                            {
                                                                Authesettingtask = settingTemp + relative_tempvalue;
                                                            }

                                                            else if (mode == 2)
                                                            {
                                                                Authesettingtask = settingTemp - relative_tempvalue;
                                                            }

                                                            else
                                                            {
                                                                Authesettingtask = settingTemp;
                                                            }

                                                            settingTemp = Authesettingtask;
                                                        }
                                                    }

                                                    // The task details are stored in Redis partition 1
                                                    // under a key built from hotel code and room, so a
                                                    // later matching rule for the same room replaces the
                                                    // earlier entry.
                                                    LieECOTaskExtra lie_model = new LieECOTaskExtra();
                                                    lie_model.MissionKey = _currentkey;
                                                    lie_model.HostNUMBER = LocalHost_HostNumber;
                                                    lie_model.MAC = LocalHost_MAC;
                                                    lie_model.FanSpeed = speed;
                                                    lie_model.Mode = mode;
                                                    lie_model.ModalAddress = device.Value.Address;
                                                    lie_model.SetTemperatureValue = Authesettingtask;

                                                    Common.CSRedisCacheHelper.Set_Partition(_currentkey, lie_model, 1);

                                                    var Sys_CreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                                    // The timer record runs from now to DelayTime
                                                    // minutes later and is tied to the same task key
                                                    // stored above.
                                                    Domain.KongTiaoTimer new_kt = new KongTiaoTimer();
                                                    new_kt.HotelID = hotelid;
                                                    new_kt.HostID = hostid;
                                                    new_kt.HotelCode = Operation_System;
                                                    new_kt.RoomNo = Operation_Room;
                                                    new_kt.MissonKey = _currentkey;
                                                    new_kt.IsCancel = 0;
                                                    new_kt.CreateTime = Sys_CreateDate;
                                                    new_kt.StartTime = Sys_CreateDate;
                                                    new_kt.EndTime = DateTime.Now.AddMinutes(delaytime).ToString("yyyy-MM-dd HH:mm:ss");
                                                    new_kt.CreateDate = DateTime.Now.ToString("yyyy-MM-dd");

                                                    var model = new CommonEntity.MissionRequestData();
                                                    model.DelayTimer = delaytime;
                                                    model.KT = new_kt;

                                                    var rf = JsonConvert.SerializeObject(model);
                                                    // The request is posted as the jsonData form field
                                                    // to api/index on the mission service. The
                                                    // asynchronous callback is empty, so the response
                                                    // and any failure are ignored.
                                                    var client = new RestSharp.RestClient(Missionsys_Address);
                                                    var request = new RestSharp.RestRequest("api/index", RestSharp.Method.POST);
                                                    logger.Error("ECO系统发送了数据：" + rf + Missionsys_Address + "API" + "/" + "Index");
                                                    request.AddParameter("jsonData", rf);
                                                    client.ExecuteAsync(request, response =>
                                                    {
                                                    });
                                                }


                                            }
                                        }

                                    }

                                }
                            }
                            else
                            {
                                // A unit reported off is stored as status 2 with brightness 0, and
                                // no ECO rule is evaluated.
                                modal.Status = 2;
                                modal.Brightness = 0;
                            }

                            // AirConditionData is refreshed on every report, on or off. A valve
                            // bit of 1 is stored as 0x01 and a 0 bit as 0x02.
                            modal.AirConditionData.AirStatus = onOff;
                            modal.AirConditionData.Mode = mode;
                            modal.AirConditionData.FanSpeed = speed;
                            modal.AirConditionData.Valve = valve == 1 ? 0x01 : 0x02;
                            modal.AirConditionData.UpdateTime = nowTime;
                            // Temperatures are clamped to the 16–32 range, with 0 treated as 32.
                            // The five-bit field reaches at most 31, so a setting above 32 can
                            // only come from an ECO adjustment. Example: 0 stores 32, 10 stores 16
                            // and 33 stores 32.
                            if (settingTemp == 0 || settingTemp > 32)
                            {
                                modal.AirConditionData.SettingTemp = 32;
                            }
                            else if (settingTemp < 16)
                            {
                                modal.AirConditionData.SettingTemp = 16;
                            }
                            else
                            {
                                modal.AirConditionData.SettingTemp = settingTemp;
                            }


                            if (currentTemp == 0 || currentTemp > 32)
                            {
                                modal.AirConditionData.CurrentTemp = 32;
                            }
                            else if (currentTemp < 16)
                            {
                                modal.AirConditionData.CurrentTemp = 16;
                            }
                            else
                            {
                                modal.AirConditionData.CurrentTemp = currentTemp;
                            }
                            break;

                        // Floor heating uses its own word: bit 15 on/off, bits 13–14 mode, bit 12
                        // valve, bits 6–11 setting and bits 0–5 current temperature. Zero
                        // temperatures become 32 with no other clamping, and fan speed is left
                        // alone. Example: 0x8656 is on, mode 0, valve 0, setting 25, current 22.
                        case DeviceType.FloorHeat:
                            onOff = device.Value.StatusReceiver >> 15 & 0x01;
                            mode = (device.Value.StatusReceiver >> 13 & 0x03);
                            valve = (device.Value.StatusReceiver >> 12 & 0x01);
                            settingTemp = (device.Value.StatusReceiver >> 6 & 0x3F);
                            currentTemp = (device.Value.StatusReceiver & 0x3F);

                            if (onOff == 1)
                            {
                                modal.Status = 1;
                                modal.Brightness = 100;
                            }
                            else
                            {
                                modal.Status = 2;
                                modal.Brightness = 0;
                            }

                            modal.AirConditionData.SettingTemp = settingTemp == 0 ? 32 : settingTemp;
                            modal.AirConditionData.Mode = mode;
                            modal.AirConditionData.Valve = valve == 1 ? 0x01 : 0x02;
                            modal.AirConditionData.CurrentTemp = currentTemp == 0 ? 32 : currentTemp;

                            break;
                        // Low byte 1 means on with brightness 100; any other value becomes the
                        // status with brightness 0. The fields are written only when the status
                        // changes, so a repeated report leaves the cached values as they are.
                        case DeviceType.HumidityControl_Sencond:
                            address_head = device.Value.StatusReceiver & 0xFF;
                            if (address_head == 0x01)
                            {
                                if (modal.Status != 1)
                                {
                                    modal.Status = 1;
                                    modal.Brightness = 100;
                                }
                            }
                            else
                            {
                                if (modal.Status != address_head)
                                {
                                    modal.Status = address_head;
                                    modal.Brightness = 0;
                                }
                            }
                            break;
                        // The low byte is the on flag, bits 12–15 hold the brightness and bits
                        // 8–11 a mode kept in AirConditionData. While on, brightness follows every
                        // report; turning off sets status 2 and brightness 0. Example: 0x3201 is
                        // on, brightness 3, mode 2.
                        case DeviceType.AirerDimming:
                            address_head = device.Value.StatusReceiver & 0xFF;
                            int brightnessss = device.Value.StatusReceiver >> 12 & 0x0F;
                            int airmode = device.Value.StatusReceiver >> 8 & 0x0F;

                            if (address_head == 0x01)
                            {
                                if (modal.Status != 1)
                                {
                                    modal.Status = 1;
                                }

                                modal.Brightness = brightnessss;
                            }
                            else
                            {
                                if (modal.Status != 2)
                                {
                                    modal.Status = 2;
                                    modal.Brightness = 0;
                                }
                            }
                            modal.AirConditionData.Mode = airmode;
                            break;

                        // The lock state on the modal is normalized to 1 or 2, but the host-level
                        // value saved below is the raw low byte.
                        case DeviceType.Lock:
                            address_head = device.Value.StatusReceiver & 0xFF;
                            if (address_head == 0x01)
                            {
                                if (modal.Status != 0x01)
                                {
                                    modal.Status = 1;
                                }
                            }
                            else
                            {
                                if (modal.Status != 0x02)
                                {
                                    modal.Status = 2;
                                }
                            }

                            // Only the modal with Sort 1 drives the host's LockStatus, and
                            // SetLockStatus is called only when the raw value differs from the one
                            // already on the host.
                            if (modal.Modal.Sort == 1)
                            {
                                if (host.LockStatus != address_head)
                                {
                                    HostRepository.SetLockStatus(host, (byte)(address_head & 0xFF));
                                }
                            }
                            break;
                        // Low byte 1 is on, with the high byte as brightness. Value 3 is on, with
                        // the high byte stored as the setting temperature and brightness left as
                        // it was. Anything else becomes the status, with the high byte as
                        // brightness.
                        case DeviceType.FTTX:
                            address_head = device.Value.StatusReceiver & 0xFF;
                            var brightnesss = device.Value.StatusReceiver >> 8;

                            if (address_head == 0x01)
                            {
                                modal.Status = 1;
                                modal.Brightness = brightnesss;
                            }
                            else
                            {
                                if (address_head == 0x03)
                                {
                                    modal.Status = 1;
                                    modal.AirConditionData.SettingTemp = brightnesss;
                                }
                                else
                                {

                                    modal.Status = address_head;
                                    modal.Brightness = brightnesss;
                                }
                            }

                            break;
                    }

                    // Second write of the cached modal, covering the types whose state was changed
                    // only by the switch above.
                    Common.CSRedisCacheHelper.Set_Partition<HostModal_Cache>(cacheKey, modal, 2);

                    bool isBack = true;
                    if (isBack)
                    {
                        int OnoffType = modal.Status;
                        // The repository row is rebuilt from the cached values and definition IDs
                        // instead of being loaded again. OnoffType holds the status that the
                        // switch below uses to choose which writes happen.
                        HostModal new_modal = new HostModal();
                        new_modal.HostID = modal.HostID;
                        new_modal.Status = modal.Status;
                        new_modal.Brightness = modal.Brightness;
                        new_modal.CurrentTemp = modal.AirConditionData.CurrentTemp;
                        new_modal.FanSpeed = modal.AirConditionData.FanSpeed;
                        new_modal.Mode = modal.AirConditionData.Mode;
                        new_modal.SettingTemp = modal.AirConditionData.SettingTemp;
                        new_modal.UpdateTime = modal.UpdateTime;
                        new_modal.Valve = modal.AirConditionData.Valve;


                        new_modal.Modal = new RoomTypeModal { ID = modal.Modal.ID, Name = modal.Modal.Name, ModalAddress = modal.Modal.ModalAddress, ActiveIndicator = modal.Modal.ActiveIndicator, Sort = modal.Modal.Sort };
                        new_modal.Modal.RoomType = new RoomType { ID = modal.Modal.RoomTypeID };
                        new_modal.Modal.ID = modal.Modal.ID;
                        new_modal.UpdateTime = nowTime;

                        try
                        {
                            // Status 0 adds the minutes since UpdateTime to Time and records a
                            // history row with status 2. Status 1 records a history row with
                            // status 1. Status 2 only updates the modal row. Any other status
                            // writes nothing to the repository. Failures to save history rows are
                            // logged.
                            switch (OnoffType)
                            {
                                case 0:
                                    if (modal.UpdateTime != null)
                                        modal.Time += Convert.ToInt32((nowTime - modal.UpdateTime.Value).TotalMinutes);

                                    modal.UpdateTime = nowTime;
                                    new_modal.UpdateTime = nowTime;

                                    // A failed update is logged with host ID, hotel code and
                                    // address, and the history record below is still attempted.
                                    try
                                    {
                                        HostModalRepository.Update(new_modal);
                                    }
                                    catch (Exception)
                                    {
                                        logger.Error(new_modal.HostID + ":" + host.SysHotel.Code
                                            + " " + modal.Modal.ModalAddress);
                                    }

                                    // History rows are written only for modals with
                                    // ActiveIndicator set.
                                    if (modal.Modal.ActiveIndicator)
                                    {
                                        HostModalRecord hmr = new HostModalRecord();
                                        hmr.HostID = host.ID;
                                        hmr.RoomNumber = host.RoomNumber;
                                        hmr.RoomTypeID = host.RoomType.ID;
                                        hmr.RoomTypeModalID = modal.Modal.ID;
                                        hmr.ModalAddress = modal.Modal.ModalAddress;
                                        hmr.StartTime = nowTime;
                                        hmr.Status = 2;

                                        try
                                        {
                                            HostModalRecordRepository.Save(hmr);
                                        }
                                        catch (Exception ex1)
                                        {
                                            logger.Error("保存设备使用记录失败：" + ex1.ToString());
                                        }
                                    }

                                    break;
                                case 1:
                                    modal.UpdateTime = nowTime;
                                    new_modal.UpdateTime = nowTime;

                                    try
                                    {
                                        HostModalRepository.Update(new_modal);
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.Error(new_modal.HostID + ":" + host.SysHotel.Code
                                         + " " + modal.Modal.ModalAddress);
                                    }

                                    if (modal.Modal.ActiveIndicator)
                                    {
                                        HostModalRecord hmr = new HostModalRecord();
                                        hmr.HostID = host.ID;
                                        hmr.RoomNumber = host.RoomNumber;
                                        hmr.RoomTypeID = host.RoomType.ID;
                                        hmr.RoomTypeModalID = modal.Modal.ID;
                                        hmr.ModalAddress = modal.Modal.ModalAddress;
                                        hmr.StartTime = nowTime;
                                        hmr.Status = 1;

                                        try
                                        {
                                            HostModalRecordRepository.Save(hmr);
                                        }
                                        catch (Exception ex1)
                                        {
                                            logger.Error("保存设备使用记录失败：" + ex1.ToString());
                                        }
                                    }

                                    break;
                                case 2:
                                    modal.UpdateTime = nowTime;
                                    new_modal.UpdateTime = nowTime;

                                    try
                                    {
                                        HostModalRepository.Update(new_modal);
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.Error(new_modal.HostID + ":" + host.SysHotel.Code
                                        + " " + modal.Modal.ModalAddress);
                                    }
                                    break;
                            }

                            // After any status, the fixed key and the hotel code are passed to
                            // tools.LanJieData.
                            var HostInfo_KEY = "RoomStatus_ServerInfo";

                            tools.LanJieData(HostInfo_KEY, LocalHost_Code);

                            
                        }
                        catch (Exception ex)
                        {
                            // An exception here is logged with host ID, hotel code and address,
                            // and the push below still runs.
                            logger.Error("数据处理error: " + ex.Message);
                            logger.Error(new_modal.HostID + ":" + host.SysHotel.Code
                            + " " + modal.Modal.ModalAddress);

                        }
                    }

                    // Pushes go out only for hotels with a device status URL. When the URL
                    // contains the substring checked below, only addresses 004000001, 004000002,
                    // 004000003 and 004000008 are pushed; continue skips the push for any other
                    // address.
                    if (!string.IsNullOrEmpty(host.SysHotel.DeviceStatusPushURL))
                    {
                        if (host.SysHotel.DeviceStatusPushURL.ToLower().IndexOf("calrizo") > -1)
                        {
                            switch (modal.Modal.ModalAddress)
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

                        // Host and modal are passed as task state, so the background task reads
                        // the objects of this iteration. It publishes one message to the
                        // redis-action-data channel and sends one report to the push URL; the task
                        // is not awaited.
                        Tuple<Host, HostModal_Cache> tup = new Tuple<Host, HostModal_Cache>(host, modal);
                        Task.Factory.StartNew((tupobj) =>
                        {
                            Tuple<Host, HostModal_Cache> temp = tupobj as Tuple<Host, HostModal_Cache>;
                            MelmeRixResponse response = new MelmeRixResponse();
                            response.code = temp.Item1.SysHotel.Code;
                            response.roomNumber = temp.Item1.RoomNumber;
                            //网关专用
                            NewRoomStatusPush new_push = new NewRoomStatusPush();
                            new_push.code = temp.Item1.SysHotel.Code;
                            new_push.hostnumber = temp.Item1.HostNumber;
                            new_push.roomNumber = temp.Item1.RoomNumber;
                            response.address = temp.Item2.Modal.ModalAddress;
                            response.name = temp.Item2.Modal.Name;
                            response.status = temp.Item2.Status;
                            //网关专用
                            new_push.address = temp.Item2.Modal.ModalAddress;
                            new_push.name = temp.Item2.Modal.Name;
                            new_push.status = temp.Item2.Status;
                            // Brightness and climate fields are sent only for status 1; every
                            // other status sends zeros.
                            if (new_push.status == 1)
                            {
                                new_push.brightness = temp.Item2.Brightness;
                                new_push.currentTemp = temp.Item2.AirConditionData.CurrentTemp;
                                new_push.settingTemp = temp.Item2.AirConditionData.SettingTemp;
                                new_push.mode = temp.Item2.AirConditionData.Mode;
                                new_push.fanSpeed = temp.Item2.AirConditionData.FanSpeed;
                                new_push.valve = temp.Item2.AirConditionData.Valve;
                                //用来存光照的入库
                                response.brightness = temp.Item2.Brightness;
                                response.currentTemp = temp.Item2.AirConditionData.CurrentTemp;
                                response.settingTemp = temp.Item2.AirConditionData.SettingTemp;
                                response.mode = temp.Item2.AirConditionData.Mode;
                                response.fanSpeed = temp.Item2.AirConditionData.FanSpeed;
                                response.valve = temp.Item2.AirConditionData.Valve;
                            }
                            else
                            {
                                new_push.brightness = 0;
                                new_push.currentTemp = 0;
                                new_push.settingTemp = 0;
                                new_push.mode = 0;
                                new_push.fanSpeed = 0;
                                new_push.valve = 0;
                                //用来存光照的入库
                                response.brightness = 0;
                                response.currentTemp = 0;
                                response.settingTemp = 0;
                                response.mode = 0;
                                response.fanSpeed = 0;
                                response.valve = 0;
                            }
                            // createtime is the push time taken inside the task, not the frame's
                            // nowTime.
                            long pushtime = Tools.GetUnixTime();
                            new_push.createtime = pushtime;
                            string jsonString_pushdata = JsonConvert.SerializeObject(new_push);
                            Common.CSRedisCacheHelper.Publish("redis-action-data", jsonString_pushdata);

                            MelmeRixOperation.ReportService(temp.Item1.SysHotel.DeviceStatusPushURL, response);
                        }, tup);
                    }
                }
                else
                {
                    // The address has no modal in cache or database, so the filter flag is set
                    // with a lifetime argument of 10. Until it expires, later reports for this
                    // address skip the lookups above.
                    string CacheKey_ModalFilter_BoolType22 = CacheKey.HostModalStatus_BoolFilterPrefix + "_" + host.ID + "_" + device.Value.Address;
                    Common.CSRedisCacheHelper.Set_PartitionWithTime(CacheKey_ModalFilter_BoolType22, 1, 10, 2);
                }
            }

            CommonEntity.StepTongJi.SendInfo(5, "Task中的设备处理代码执行完毕", ContextMessageId, ismonitor);

            // Clears the dictionary passed in, which is the decoded Status.Devices.
            devices.Clear();
        }

        /// <summary>
        /// Returns true only when the host has IsWelcomeDisableTime set and the current time falls
        /// inside its disable window. Both times are H:m strings, and Int32.Parse throws on any
        /// other format. When the end is not earlier than the start, the window is one span of
        /// today; otherwise it wraps midnight and covers from the start to 23:59:59 plus 00:00 to
        /// the end. Example: start 22:00 and end 06:00 give true at 23:30.
        /// </summary>
        private static bool SmartRobotDisable(Host host)
        {
            if (string.IsNullOrEmpty(host.DisableStartTime) ||
                string.IsNullOrEmpty(host.DisableEndTime))
            {
                return false;
            }
            string _state = host.DisableEndTime;
            string _hostnumber = host.DisableStartTime;
            string _statehostnumber = _hostnumber;
            // The start time is read through _hostnumber and _statehostnumber and the end time
            // through _state. Both built datetimes take the current second.
            string[] split_newtime = _statehostnumber.Split(':');
            string[] split_newtime1 = _state.Split(':');
            var hh_in = Int32.Parse(split_newtime[0]);
            var mm_in = Int32.Parse(split_newtime[1]);
            var hh_out = Int32.Parse(split_newtime1[0]);
            var mm_out = Int32.Parse(split_newtime1[1]);
            var year = DateTime.Now.Year;
            var month = DateTime.Now.Month;
            var day = DateTime.Now.Day;
            var hour = DateTime.Now.Hour;
            var mmm = DateTime.Now.Minute;
            var sss = DateTime.Now.Second;
            DateTime currDate_in = new DateTime(year, month, day, hh_in, mm_in, sss);
            DateTime currDate_out = new DateTime(year, month, day, hh_out, mm_out, sss);
            bool isDisbaleSmartRobot = false;
            // Same-day window, inclusive at both ends.
            if (currDate_out >= currDate_in)
            {
                DateTime nowdate = DateTime.Now;
                if (nowdate >= currDate_in && nowdate <= currDate_out)
                {
                    isDisbaleSmartRobot = true;
                }
            }
            else
            {
                // Wrapped window. The start side uses a strict comparison and the end side an
                // inclusive one.
                DateTime nowdate = DateTime.Now;
                DateTime EndTime = new DateTime(year, month, day, 23, 59, 59);
                DateTime BeginTime = new DateTime(year, month, day, 00, 00, 00);
                if ((nowdate > currDate_in && nowdate < EndTime) || (nowdate >= BeginTime && nowdate <= currDate_out))
                {
                    isDisbaleSmartRobot = true;
                }
            }
            if ((host.IsWelcomeDisableTime == true) && (isDisbaleSmartRobot == true))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports a carbon device event. RR.FCS_PushData is called with the carbon UUID, and when
        /// a device status URL is set, a background task publishes to redis-action-data and reports
        /// to that URL. The pushed address is always 054000001 and the status is the data1 value
        /// passed by the caller, whichever 054 address actually reported.
        /// </summary>
        private static void CarbonDataSend(Domain.Host host, byte hhhg1)
        {
            string FCS_PropertyID = host.SysHotel.FCS_PropertyID;
            string FCS_RCU_Device_Offline = host.SysHotel.FCS_RCU_Device_Offline;
            string FCSLoginUrl = host.SysHotel.FCSLoginUrl;
            string FCSLoginUserName = host.SysHotel.FCSLoginUserName;
            string FCSLoginPassWord = host.SysHotel.FCSLoginPassWord;
            string FCS_Carbon_UUID = host.SysHotel.FCS_Carbon_UUID;
            string FCS_SOS_UUID = host.SysHotel.FCS_SOS_UUID;
            string FCS_Clean_UUID = host.SysHotel.FCS_Clean_UUID;
            string FCS_MenCi_Open = host.SysHotel.FCS_MenCi_Open;
            string FCS_MenCi_Close = host.SysHotel.FCS_MenCi_Close;
            string FCS_RCU_Online = host.SysHotel.FCS_RCU_Online;
            string FCS_RCU_Offline = host.SysHotel.FCS_RCU_Offline;
            RR.FCS_PushData(FCS_Carbon_UUID, host.FCS_locationUUID, FCS_PropertyID, FCSLoginUrl, FCSLoginUserName, FCSLoginPassWord, host.SysHotel.Code, host.RoomNumber, "", "");
            if (!string.IsNullOrEmpty(host.SysHotel.DeviceStatusPushURL))
            {
                Tuple<Host, byte> tup = new Tuple<Host, byte>(host, hhhg1);
                Task.Factory.StartNew((tupobj) =>
                {
                    Tuple<Host, byte> temp = tupobj as Tuple<Host, byte>;
                    NewRoomStatusPush new_push = new NewRoomStatusPush();
                    new_push.code = temp.Item1.SysHotel.Code;
                    new_push.roomNumber = temp.Item1.RoomNumber;
                    new_push.hostnumber = temp.Item1.HostNumber;
                    new_push.address = "054000001";
                    new_push.name = "碳达人";
                    new_push.status = (int)temp.Item2;
                    long pushtime = Tools.GetUnixTime();
                    new_push.createtime = pushtime;
                    string jsonString_pushdata = JsonConvert.SerializeObject(new_push);
                    Common.CSRedisCacheHelper.Publish("redis-action-data", jsonString_pushdata);
                    MelmeRixResponse response = new MelmeRixResponse();
                    response.code = temp.Item1.SysHotel.Code;
                    response.roomNumber = temp.Item1.RoomNumber;
                    //网关专用
                    response.address = "054000001";
                    response.name = "碳达人";
                    response.status = (int)temp.Item2;
                    MelmeRixOperation.ReportService(temp.Item1.SysHotel.DeviceStatusPushURL, response);
                }, tup);
            }
        }

        /// <summary>
        /// Keeps one HostFaults row per reported fault address and appends a HostFaultRecords row
        /// for each accepted report. A fault is ignored when the host has no modal for its address,
        /// when the modal hides that kind (offline for type 1, low power for type 2), or when
        /// abnormal reporting is off for the modal. Types 1 to 5 each own a value and date column;
        /// other types are skipped without any write.
        /// </summary>
        private void ProcessFaults(Host host, ConcurrentDictionary<string, FaultStaus> faults)
        {
            string Operation_System = host.SysHotel.Code;
            string FCS_PropertyID = host.SysHotel.FCS_PropertyID;
            string FCS_RCU_Device_Offline = host.SysHotel.FCS_RCU_Device_Offline;
            string FCSLoginUrl = host.SysHotel.FCSLoginUrl;
            string FCSLoginUserName = host.SysHotel.FCSLoginUserName;
            string FCSLoginPassWord = host.SysHotel.FCSLoginPassWord;
            string FCS_Carbon_UUID = host.SysHotel.FCS_Carbon_UUID;
            string FCS_SOS_UUID = host.SysHotel.FCS_SOS_UUID;
            string FCS_Clean_UUID = host.SysHotel.FCS_Clean_UUID;
            string FCS_MenCi_Open = host.SysHotel.FCS_MenCi_Open;
            string FCS_MenCi_Close = host.SysHotel.FCS_MenCi_Close;
            string FCS_RCU_Online = host.SysHotel.FCS_RCU_Online;
            string FCS_RCU_Offline = host.SysHotel.FCS_RCU_Offline;
            var nowTime = DateTime.Now;
            bool isCreate = false;

            foreach (KeyValuePair<string, FaultStaus> fault in faults)
            {
                // The fault address is looked up with a database call for each fault; the device
                // status cache is not used here.
                var modal = HostModalRepository.Get(host.ID, fault.Value.FaultNo);

                if (modal == null ||
                    (fault.Value.Type == 1 && modal.Modal.OfflineDisplay == false) ||
                    (fault.Value.Type == 2 && modal.Modal.LowPowerDisplay == false) ||
                    (modal.Modal.Abnormal == false))
                    continue;

                // Missing rows start from defaults: abnormal status 0, electric quantity 100, and
                // 1800-1-1 as the date in every column, so only the column for this fault type
                // carries a real date.
                HostFaults fault1 = HostFaultsRepository.Get(host.ID, fault.Value.FaultNo);
                if (fault1 == null)
                {
                    isCreate = true;
                    fault1 = new HostFaults();
                    fault1.HostID = host.ID;
                    fault1.Address = fault.Value.FaultNo;
                    fault1.AbnormalStatus = 0;
                    fault1.StatusDate = Convert.ToDateTime("1800-1-1");
                    fault1.AbnormalElectricQty = 100;
                    fault1.ElectricQtyDate = Convert.ToDateTime("1800-1-1");
                    fault1.Abnormal3 = 0;
                    fault1.Abnormal3Date = Convert.ToDateTime("1800-1-1");
                    fault1.Abnormal4 = 0;
                    fault1.Abnormal4Date = Convert.ToDateTime("1800-1-1");
                    fault1.Abnormal5 = 0;
                    fault1.Abnormal5Date = Convert.ToDateTime("1800-1-1");
                }

                string Modelname = modal.Modal.Name;
                string ModelAddress = modal.Modal.ModalAddress;

                switch (fault.Value.Type)
                {
                    case 1:     // 离线状态
                        fault1.AbnormalStatus = (int)fault.Value.Data;
                        fault1.StatusDate = nowTime;
                        // A type 1 fault also passes the device offline UUID and a name###address
                        // text to RR.FCS_PushData.
                        RR.FCS_PushData(FCS_RCU_Device_Offline, host.FCS_locationUUID, FCS_PropertyID, FCSLoginUrl, FCSLoginUserName, FCSLoginPassWord, host.SysHotel.Code, host.RoomNumber, Modelname + "###" + ModelAddress, "");
                        break;
                    case 2:     // 低电量
                        fault1.AbnormalElectricQty = (int)fault.Value.Data;
                        fault1.ElectricQtyDate = nowTime;
                        break;
                    case 3:
                        fault1.Abnormal3 = (int)fault.Value.Data;
                        fault1.Abnormal3Date = nowTime;
                        break;
                    case 4:
                        fault1.Abnormal4 = (int)fault.Value.Data;
                        fault1.Abnormal4Date = nowTime;
                        break;
                    case 5:
                        fault1.Abnormal5 = (int)fault.Value.Data;
                        fault1.Abnormal5Date = nowTime;
                        break;
                    // isCreate is reset, so a new row built for an unknown type cannot carry its
                    // flag into the next fault.
                    default:
                        isCreate = false;
                        continue;
                }

                // Save inserts a row built in this iteration; otherwise the loaded row is updated.
                if (isCreate)
                {
                    isCreate = false;
                    HostFaultsRepository.Save(fault1);
                }
                else
                    HostFaultsRepository.Update(fault1);

                // A history row is written for every accepted fault, whether its HostFaults row
                // was inserted or updated.
                HostFaultRecords hfr = new HostFaultRecords();
                hfr.HostID = host.ID;
                hfr.RoomNumber = host.RoomNumber;
                hfr.RoomTypeID = modal.Modal.RoomType.ID;
                hfr.RoomTypeModalID = modal.Modal.ID; ;
                hfr.ModalAddress = modal.Modal.ModalAddress;
                hfr.Type = (int)fault.Value.Type;
                hfr.Value = (int)fault.Value.Data;
                hfr.Date = nowTime;
                HostFaultRecordsRepository.Save(hfr);

                // The fault push runs on a background task with the URL and response as state; its
                // result is not awaited.
                if (!string.IsNullOrEmpty(host.SysHotel.FaultPushURL))
                {
                    //发送到玄竹相关推送
                    MelmeRixResponse response = new MelmeRixResponse();
                    response.code = host.SysHotel.Code;
                    response.roomNumber = host.RoomNumber;
                    response.address = modal.Modal.ModalAddress;
                    response.name = modal.Modal.Name;
                    response.status = modal.Status;
                    response.faultType = (int)fault.Value.Type;
                    response.faultData = (int)fault.Value.Data;
                    Tuple<string, MelmeRixResponse> tup = new Tuple<string, MelmeRixResponse>(host.SysHotel.FaultPushURL, response);
                    Task.Factory.StartNew((State) =>
                    {
                        Tuple<string, MelmeRixResponse> temp = State as Tuple<string, MelmeRixResponse>;
                        CommonEntity.MyHttp.SendHttpData<Common.MelmeRixResponse>(temp.Item1, temp.Item2);
                    }, tup);
                }
            }

            // Clears the decoded Status.Faults dictionary passed in.
            faults.Clear();
        }

        /// <summary>
        /// Links this receiver to CommandType.NewRoomStatus frames.
        /// </summary>
        public override CommandType CommandType { get { return CommandType.NewRoomStatus; } }

        /// <summary>
        /// Builds a frame holding only a system header followed by two zero bytes in the CRC
        /// position. FrameLength is set to header size plus 2 before the header is serialized.
        /// Example: a 20-byte header gives a 22-byte array whose bytes 20 and 21 stay zero.
        /// </summary>
        private byte[] CreateRoomStatusRequestPacket()
        {
            SystemHeader header = CreateSystemHeader();
            int length = Common.StructConverter.SizeOf(header) + 2;
            header.FrameLength = (ushort)length;
            byte[] requestData = new byte[length];
            byte[] dataHeader = Common.StructConverter.StructToBytes(header);
            Array.Copy(dataHeader, 0, requestData, 0, dataHeader.Length);

            return requestData;
        }

        /// <summary>
        /// Reads the payload in a fixed order with BinaryReader, which is little-endian: lock flag,
        /// card type, door flag, two-byte voltage and host temperature, then counted air
        /// conditioner, device and fault sections. A failure in the fixed part or the air
        /// conditioner section returns null. A truncated device section rewinds to the last whole
        /// entry and still tries the fault section. A failed fault section is swallowed and the
        /// partial Status is returned. Disposing the reader also closes the stream.
        /// </summary>
        private Status DecodeRoomStatus_NEW(Stream stream, string HostNumberOnly, out bool TakeCardTriggerWelcome, string hotelcode, string roomnum)
        {
            // The welcome flag defaults to true and is cleared only by the 004000 check after the
            // device section.
            TakeCardTriggerWelcome = true;
            Status status = new Status();
            int count = 0;
            using (BinaryReader br = new BinaryReader(stream))
            {
                try
                {
                    status.SysLock = br.ReadBoolean();
                    status.CardType = br.ReadByte();                    // 卡类型
                    status.Door = br.ReadBoolean();
                    status.ElecQty = br.ReadUInt16();
                    status.HostTemp = br.ReadByte();

                    // Each air conditioner takes 14 bytes: its number plus 13 single-byte fields.
                    // A repeated number overwrites the earlier entry.
                    count = br.ReadByte();                          // 空调数量
                    for (int i = 0; i < count; i++)
                    {
                        byte num = br.ReadByte();
                        if (!status.AirConditions.ContainsKey(num))
                        {
                            status.AirConditions[num] = new AirConditionStatus();
                        }

                        status.AirConditions[num].AirNo = num;
                        status.AirConditions[num].CurrentTemp = br.ReadSByte();      // 当前温度
                        status.AirConditions[num].SettingTemp = br.ReadSByte();   // 设置温度
                        status.AirConditions[num].OnOff = br.ReadBoolean();       // 空调开关机
                        status.AirConditions[num].Speed = br.ReadByte();         //空调风速
                        status.AirConditions[num].Mode = br.ReadByte();         //空调模式
                        status.AirConditions[num].Valve = br.ReadByte();         // 阀门
                        // The compensation byte is converted from sign-and-magnitude tenths into
                        // degrees by ConvertCompensatoryTempToServer.
                        status.AirConditions[num].CompensatoryTemp = ConvertCompensatoryTempToServer(br.ReadByte());      //温度补偿
                        status.AirConditions[num].KeepTemp = br.ReadByte();
                        status.AirConditions[num].ColdHotMode = br.ReadByte();
                        status.AirConditions[num].DeadTemp = br.ReadByte();
                        status.AirConditions[num].HotDevition = br.ReadByte();
                        status.AirConditions[num].ColdDevition = br.ReadByte();

                    }
                    // Unless the hotel code is in NoFilterHotelCode, a device count of exactly 25
                    // drops the whole frame. A five-second pool overflow key is set in the memory
                    // cache and null is returned, so Process stores nothing for it.
                    count = br.ReadByte();                          // 地址数量
                    if (NoFilterHotelCode.Contains(hotelcode) == false)
                    {
                        if (count == 25)
                        {
                            var poolkey = PoolOverFlowKey + "_" + HostNumberOnly;
                            MemoryCacheHelper.SlideSet(poolkey, 0, new System.TimeSpan(0, 0, 5));
                            return null;
                        }
                    }

                    // position marks the end of the last fully read device entry. Each entry is
                    // six bytes: four address bytes and a two-byte status word.
                    long position = stream.Position;
                    try
                    {
                        UInt16 lastStatus = 0;
                        for (int i = 0; i < count; i++)
                        {
                            Byte[] hhh = br.ReadBytes(4);
                            UInt16 statusReceiver = br.ReadUInt16();
                            // Entries are keyed by the address text from DeviceAddress, and a
                            // duplicate address keeps the last status word.
                            string AddressStr = new DeviceAddress(hhh).ToString();
                            if (!status.Devices.ContainsKey(AddressStr))
                                status.Devices[AddressStr] = new Device();
                            status.Devices[AddressStr].Address = AddressStr;
                            status.Devices[AddressStr].StatusReceiver = statusReceiver;
                            position = stream.Position;
                            lastStatus = statusReceiver;
                        }

                        // When every device address starts with 004000 and the count is 5 or 6,
                        // TakeCardTriggerWelcome is set to false; any other mix or count leaves it
                        // true.
                        if (status.Devices.All(A => A.Key.StartsWith("004000")))
                        {
                            if (count == 5 || count == 6)
                            {
                                TakeCardTriggerWelcome = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Rewinds to the end of the last complete entry before the fault section
                        // is read.
                        stream.Position = position;
                    }

                    try
                    {
                        // Each fault is six bytes: four address bytes, a type and a data byte. The
                        // key joins address and type, so one address can carry several fault types
                        // in the same frame.
                        count = br.ReadByte();                   //故障地址数量
                        for (int i = 0; i < count; i++)
                        {
                            string addr = new DeviceAddress(br.ReadBytes(4)).ToString();
                            byte type = br.ReadByte();
                            if (!status.Faults.ContainsKey(addr + type.ToString()))
                                status.Faults[addr + type.ToString()] = new FaultStaus();
                            status.Faults[addr + type.ToString()].FaultNo = addr;
                            status.Faults[addr + type.ToString()].Type = type;
                            status.Faults[addr + type.ToString()].Data = br.ReadByte();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Returned once the fixed part and air conditioner section have been read,
                    // even if the device or fault section ended early.
                    return status;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Converts a sign-and-magnitude byte to degrees: bit 7 is the sign and bits 0–6 are
        /// tenths. Example: 0x19 gives 2.5 and 0x85 gives -0.5.
        /// </summary>
        private float ConvertCompensatoryTempToServer(byte temp)
        {
            float value = Convert.ToSingle((temp & 0x7F) / 10.0);
            if ((temp & 0x80) != 0)
            {
                return -value;
            }
            else
            {
                return value;
            }
        }

    }
}
