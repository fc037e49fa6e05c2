/*
 * Handles insert-card reports from a host. Process first replies, then decodes an InsertCardPacket
 * that follows the system header. It finds the host in a sliding memory cache, or from the
 * repository if the cache misses. On insert it resolves the card type and card, creating the card
 * if it is missing, and stores it on the host; any other value clears the host's card.
 * ProcessRoomCard turns the C03, C06, C02 and C01 room services on or off from the host's card,
 * room status and lock fields, where a configured delay can postpone switching a service on.
 * CreateInsertCardDataPacket builds an outgoing packet with a card payload.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using RCUHost.Protocols;
using Common;
using Dao;
using Domain;
using log4net;
using CommonEntity;

namespace RCUHost.Implement
{
    public class RoomCardReceiver : GenericReceiverBase
    {
        /// <summary>
        /// The repositories below are assigned through their setters; Process dereferences the
        /// host, card type and card repositories without a null check, so these must be set before
        /// any packet arrives.
        /// </summary>
        static private ILog logger = LogManager.GetLogger(typeof(RoomCardReceiver));

        private IHostRepository hostRepository;
        public IHostRepository HostRepository
        {
            get { return hostRepository; }
            set { hostRepository = value; }
        }

        private IRoomCardRepository roomCardRepository;
        public IRoomCardRepository RoomCardRepository
        {
            get { return roomCardRepository; }
            set { roomCardRepository = value; }
        }

        private IHostRoomCardRepository hostRoomCardRepository;
        public IHostRoomCardRepository HostRoomCardRepository
        {
            get { return hostRoomCardRepository; }
            set { hostRoomCardRepository = value; }
        }

        private IRoomCardTypeRepository roomCardTypeRepository;
        public IRoomCardTypeRepository RoomCardTypeRepository
        {
            get { return roomCardTypeRepository; }
            set { roomCardTypeRepository = value; }
        }

        private IAlarmSettingRepository alarmSettingRepository;
        public IAlarmSettingRepository AlarmSettingRepository
        {
            get { return alarmSettingRepository; }
            set { alarmSettingRepository = value; }
        }

        private IRoomServiceRepository roomServiceRepository;
        public IRoomServiceRepository RoomServiceRepository
        {
            get { return roomServiceRepository; }
            set { roomServiceRepository = value; }
        }

        private IRoomServiceRecordRepository roomServiceRecordRepository;
        public IRoomServiceRecordRepository RoomServiceRecordRepository
        {
            get { return roomServiceRecordRepository; }
            set { roomServiceRecordRepository = value; }
        }

        private IHostModalRepository hostModalRepository;
        public IHostModalRepository HostModalRepository
        {
            get { return hostModalRepository; }
            set { hostModalRepository = value; }
        }

        public override void Process(ReceiverContext context)
        {
            // The reply is sent before any decoding or lookup. The device gets it even when the
            // packet does not decode or the host number is unknown.
            Reply(context);

            var hostNumber = context.SystemHeader.Value.HostNumber.ToString();
            // The size of the received header is the offset at which the card payload starts in
            // context.Data.
            int structSize = StructConverter.SizeOf(context.SystemHeader);
            // A null result skips all the work below.
            InsertCardPacket? cardPacket = this.DecodeInsertCardPacket(context.Data, structSize);

            if (cardPacket != null)
            {
                Host host = null;
                //读取缓存数据
                string key = CacheKey.RoomStatus_Prefix + "_" + hostNumber;
                // The cached value is cast with "as", so an entry of any other type leaves host
                // null, and nothing is updated for that packet.
                object cardComplete = MemoryCacheHelper.Get(key);
                if (cardComplete != null)
                {
                    host = cardComplete as Host;
                }
                else
                {
                    //根据主机号查找客房
                    var hostTemp = HostRepository.GetByHostNumber(hostNumber, "");
                    //写入缓存
                    MemoryCacheHelper.SlideSet(key, hostTemp);
                    // The repository result is cached even when it is null, and the next packet
                    // for this host number reads it back from the cache.
                    host = hostTemp;
                }

                if (host != null)
                {
                    // Only a value of 1 counts as an insert; 0 or any other value clears the
                    // host's card.
                    if (cardPacket.Value.InsertCard == 1)
                    {
                        //根据卡类型查找或创建卡类型
                        var roomCardType = RoomCardTypeRepository.Get((int)cardPacket.Value.CardType);
                        if (roomCardType == null)
                        {
                            //默认为普通房卡
                            roomCardType = RoomCardTypeRepository.Get(1);
                        }

                        //根据卡类型、卡号查找或创建卡
                        RoomCard roomCard = RoomCardRepository.GetByCartType(roomCardType, cardPacket.Value.CardNumber.ToString(), host.SysHotel.ID);
                        if (roomCard == null)
                        {
                            roomCard = new RoomCard();
                            roomCard.CardNumber = cardPacket.Value.CardNumber.ToString();
                            roomCard.RoomCardType = roomCardType;
                            roomCard.HotelID = host.SysHotel.ID;
                            RoomCardRepository.Save(roomCard);
                        }

                        // The card is assigned whether it was found or created just above.
                        HostRepository.SetRoomCard(host, roomCard);
                    }
                    else
                    {
                        HostRepository.SetRoomCard(host, null);
                    }
                }
            }
        }

        /// <summary>
        /// 处理取电和DND、MUR服务
        /// </summary>
        /// <param name="host"></param>
        private void ProcessRoomCard(Host host)
        {
            //处理DND、MUR
            var dndMurSetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C03");
            // The room service is looked up by the setting's own Code, and only when the C03
            // setting exists; without either one, the whole C03 block is skipped.
            var dndMur = dndMurSetting != null ? RoomServiceRepository.Get(host.ID, dndMurSetting.Code) : null;
            if (dndMurSetting != null && dndMur != null)
            {
                // Records whether the activating condition held; when it did not, the block below
                // switches an active service off.
                bool isUpdate = false;

                //将卡插入取电设备，锁的磁传感器为开的，且传感器在工作模式中
                if (host.RoomCard != null && host.RoomCard.RoomCardType != null
                    && host.RoomCard.RoomCardType.ID != 32 //不为除垢卡
                    && host.RoomStatus != null && host.RoomStatus.ID == 2 //客房状态为入住
                    && host.SafeStatus == 1 //传感器为工作模式
                    )
                {
                    // The condition requires a card whose type ID is not 32, room status ID 2 and
                    // SafeStatus 1; failing any one of them leads to the switch-off branch.
                    isUpdate = true;

                    // Writes happen only on a false-to-true transition, so repeated calls neither
                    // reset StartTime nor add a second record.
                    if (dndMur.Status == false)
                    {
                        dndMur.Status = true;
                        dndMur.StartTime = DateTime.Now;
                        RoomServiceRepository.Update(dndMur);

                        //创建客房服务记录
                        var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C03", true);
                        // Get with true looks for a record that is still open. A new one is
                        // created and saved only when none exists.
                        if (serviceRecord == null)
                        {
                            serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, dndMurSetting);
                            RoomServiceRecordRepository.Save(serviceRecord);
                        }
                    }
                }

                if (isUpdate == false)
                {
                    // Switching off sets Status false and StartTime to now, then closes any open
                    // record by setting its Status false and its EndTime.
                    if (dndMur.Status == true)
                    {
                        dndMur.Status = false;
                        dndMur.StartTime = DateTime.Now;
                        RoomServiceRepository.Update(dndMur);

                        //更新客房服务记录
                        var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C03", true);
                        if (serviceRecord != null)
                        {
                            serviceRecord.Status = false;
                            serviceRecord.EndTime = DateTime.Now;
                            RoomServiceRecordRepository.Update(serviceRecord);
                        }
                    }
                }
            }

            //处理异常状态
            var abnormitySetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A05");
            // The C06 block runs only when the A05 setting exists for the hotel.
            if (abnormitySetting != null)
            {
                Action action = null;
                bool isUpdate = false;
                // Unlike C03, the service is fetched directly by the code "C06" and is not guarded
                // by the setting, so it can be null here.
                var abnormity = this.RoomServiceRepository.Get(host.ID, "C06"); //取电设备，异常状态服务
                // C06 becomes a candidate when the service exists, a card whose type ID is not 32
                // is present and DoorLockStatus is false.
                if (abnormity != null
                    && host.RoomCard != null && host.RoomCard.RoomCardType != null
                    && host.RoomCard.RoomCardType.ID != 32 //不为除垢卡
                    && !host.DoorLockStatus
                    )
                {
                    isUpdate = true;

                    //处理延时
                    var delaySetting = this.AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A06");
                    // A missing A06 setting or a value of 0 takes the immediate path; any other
                    // value delays the switch-on by that many seconds.
                    if (delaySetting == null || Convert.ToInt16(delaySetting.Value) == 0)
                    {
                        // On this path the offset is always 0, so the check reduces to StartTime
                        // being earlier than now.
                        if (abnormity.Status == false && abnormity.StartTime < DateTime.Now.AddSeconds(delaySetting == null ? 0 : -Convert.ToInt16(delaySetting.Value)))
                        {
                            abnormity.Status = true;
                            abnormity.StartTime = DateTime.Now;
                            this.RoomServiceRepository.Update(abnormity);

                            var alarmSetting = this.AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C06");
                            var serviceRecord = this.RoomServiceRecordRepository.Get(host.ID, "C06", true);
                            if (alarmSetting != null && serviceRecord == null)
                            {
                                serviceRecord = this.RoomServiceRecordRepository.CreateServiceRecord(host, alarmSetting);
                                this.RoomServiceRecordRepository.Save(serviceRecord);
                            }
                        }
                    }
                    else
                    {
                        // The setting holds seconds and is converted to milliseconds: "30" gives
                        // 30000. Convert.ToInt16 throws for text that is not a number or lies
                        // outside -32768..32767.
                        double dueTime = Convert.ToInt16(delaySetting.Value) * 1000;
                        // The lambda captures the abnormity object loaded above. When it runs, it
                        // tests that object's in-memory Status; the C02 and C01 lambdas re-read
                        // their service instead.
                        action = action ?? new Action(() =>
                        {
                            if (abnormity.Status == false)
                            {
                                abnormity.Status = true;
                                abnormity.StartTime = DateTime.Now;
                                this.RoomServiceRepository.Update(abnormity);

                                var singalrAlarmSetting = this.AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C06");
                                var serviceRecord = this.RoomServiceRecordRepository.Get(host.ID, "C06", true);
                                if (singalrAlarmSetting != null && serviceRecord == null)
                                {
                                    serviceRecord = this.RoomServiceRecordRepository.CreateServiceRecord(host, singalrAlarmSetting);
                                    this.RoomServiceRecordRepository.Save(serviceRecord);
                                }
                            }
                        });
                        // The action and the delay in milliseconds are handed to Tools.SetTimeout,
                        // and ProcessRoomCard continues without waiting.
                        Tools.SetTimeout(dueTime, action);
                    }
                }

                // When the condition fails, including when no C06 service exists, an active C06 is
                // switched off and its open record is closed.
                if (isUpdate == false)
                {
                    if (abnormity != null && abnormity.Status == true)
                    {
                        abnormity.Status = false;
                        abnormity.StartTime = DateTime.Now;
                        this.RoomServiceRepository.Update(abnormity);

                        var serviceRecord = this.RoomServiceRecordRepository.Get(host.ID, "C06", true);
                        if (serviceRecord != null)
                        {
                            serviceRecord.Status = false;
                            serviceRecord.EndTime = DateTime.Now;
                            this.RoomServiceRecordRepository.Update(serviceRecord);
                        }
                    }
                }
            }

            //无卡开门服务
            var noCardSetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A03");
            // The C02 block runs only when the A03 setting exists for the hotel.
            if (noCardSetting != null)
            {
                // C02 becomes a candidate when there is no card and DoorLockStatus is true;
                // otherwise the else branch switches it off.
                if ((host.RoomCard == null && host.DoorLockStatus))
                {
                    Action action = null;

                    var delaySetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A04");
                    // A04 is the delay setting for C02, handled the same way as A06 for C06.
                    if (delaySetting == null || Convert.ToInt16(delaySetting.Value) == 0)
                    {
                        var noCardOpen = RoomServiceRepository.Get(host.ID, "C02");//无卡服务
                        if (noCardOpen != null && noCardOpen.Status == false)
                        {
                            noCardOpen.Status = true;
                            noCardOpen.StartTime = DateTime.Now;
                            RoomServiceRepository.Update(noCardOpen);

                            var alarmSetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C02");
                            var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C02", true);
                            if (alarmSetting != null && serviceRecord == null)
                            {
                                serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, alarmSetting);
                                RoomServiceRecordRepository.Save(serviceRecord);
                            }
                        }
                    }
                    else
                    {
                        double dueTime = Convert.ToInt16(delaySetting.Value) * 1000;
                        action = action ?? new Action(() =>
                        {
                            var noCardOpen = RoomServiceRepository.Get(host.ID, "C02");
                            // The service is re-read when the timer fires and is switched on only
                            // if it is still off and its StartTime is older than the delay. With a
                            // delay of 30 s and a StartTime 40 s ago, now minus 30 s is later than
                            // StartTime, so it is switched on.
                            if (noCardOpen != null && (noCardOpen.Status == false && noCardOpen.StartTime < DateTime.Now.AddSeconds(-Convert.ToInt16(delaySetting.Value))))
                            {
                                noCardOpen.Status = true;
                                noCardOpen.StartTime = DateTime.Now;
                                RoomServiceRepository.Update(noCardOpen);

                                var singalrAlarmSetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C02");
                                var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C02", true);
                                if (singalrAlarmSetting != null && serviceRecord == null)
                                {
                                    serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, singalrAlarmSetting);
                                    RoomServiceRecordRepository.Save(serviceRecord);
                                }
                            }
                        });
                        Tools.SetTimeout(dueTime, action);
                    }
                }
                else
                {
                    // Switching off mirrors C03: Status false, StartTime reset, and any open C02
                    // record closed with an EndTime.
                    var noCardOpen = RoomServiceRepository.Get(host.ID, "C02");//无卡服务
                    if (noCardOpen != null && noCardOpen.Status == true)
                    {
                        noCardOpen.Status = false;
                        noCardOpen.StartTime = DateTime.Now;
                        RoomServiceRepository.Update(noCardOpen);

                        var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C02", true);
                        if (serviceRecord != null)
                        {
                            serviceRecord.Status = false;
                            serviceRecord.EndTime = DateTime.Now;
                            RoomServiceRecordRepository.Update(serviceRecord);
                        }
                    }
                }
            }

            //有卡开门服务
            var hasCardSetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A01");
            // The C01 block runs only when the A01 setting exists for the hotel. It mirrors C02,
            // with A02 as the delay setting.
            if (hasCardSetting != null)
            {
                // Unlike the other blocks, C01 needs a card whose type ID is exactly 32 and
                // DoorLockStatus true.
                if ((host.RoomCard != null && host.RoomCard.RoomCardType != null && host.RoomCard.RoomCardType.ID == 32 && host.DoorLockStatus))//除垢卡
                {
                    Action action = null;

                    var delaySetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A02");
                    if (delaySetting == null || Convert.ToInt16(delaySetting.Value) == 0)
                    {
                        var hasCardOpen = RoomServiceRepository.Get(host.ID, "C01");//有卡服务
                        if (hasCardOpen != null && hasCardOpen.Status == false)
                        {
                            hasCardOpen.Status = true;
                            hasCardOpen.StartTime = DateTime.Now;
                            RoomServiceRepository.Update(hasCardOpen);

                            var alarmSetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C01");
                            var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C01", true);
                            if (alarmSetting != null && serviceRecord == null)
                            {
                                serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, alarmSetting);
                                RoomServiceRecordRepository.Save(serviceRecord);
                            }
                        }
                    }
                    else
                    {
                        double dueTime = Convert.ToInt16(delaySetting.Value) * 1000;
                        action = action ?? new Action(() =>
                        {
                            var hasCardOpen = RoomServiceRepository.Get(host.ID, "C01");
                            // The same recheck as for C02: the service must still be off, and its
                            // StartTime must be older than the A02 delay in seconds.
                            if (hasCardOpen != null && (hasCardOpen.Status == false && hasCardOpen.StartTime < DateTime.Now.AddSeconds(-Convert.ToInt16(delaySetting.Value))))
                            {
                                hasCardOpen.Status = true;
                                hasCardOpen.StartTime = DateTime.Now;
                                RoomServiceRepository.Update(hasCardOpen);

                                var singalrAlarmSetting = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C01");
                                var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C01", true);
                                if (singalrAlarmSetting != null && serviceRecord == null)
                                {
                                    serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, singalrAlarmSetting);
                                    RoomServiceRecordRepository.Save(serviceRecord);
                                }
                            }
                        });
                        Tools.SetTimeout(dueTime, action);
                    }
                }
                else
                {
                    // Any other card or lock state switches an active C01 off and closes its open
                    // record.
                    var hasCardOpen = RoomServiceRepository.Get(host.ID, "C01");//有卡服务
                    if (hasCardOpen != null && hasCardOpen.Status == true)
                    {
                        hasCardOpen.Status = false;
                        hasCardOpen.StartTime = DateTime.Now;
                        RoomServiceRepository.Update(hasCardOpen);

                        var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C01", true);
                        if (serviceRecord != null)
                        {
                            serviceRecord.Status = false;
                            serviceRecord.EndTime = DateTime.Now;
                            RoomServiceRecordRepository.Update(serviceRecord);
                        }
                    }
                }
            }
        }

        private HostRoomCard GetLastHostRoomCard(int hostID)
        {
            // Passes the call straight to the repository with the same host ID.
            return HostRoomCardRepository.GetLastHostRoomCard(hostID);
            
        }

        /// <summary>
        /// The payload is an insert flag byte, the card type ID cast to one byte, a 4-byte card
        /// number and 2 zero bytes, 8 bytes in all. A type ID of 300 is written as 44, because the
        /// byte cast keeps only the low 8 bits.
        /// </summary>
        private byte[] CreateInsertCardDataPacket(byte insertCard, RoomCardType cardType, RoomCard roomCard)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                int structSize = StructConverter.SizeOf(typeof(SystemHeader));
                ms.Seek(structSize, SeekOrigin.Begin);
                ms.WriteByte(insertCard);
                ms.WriteByte((byte)(cardType != null ? cardType.ID : 0));

                int cardNumber = 0;
                // A null card or an empty card number is written as 0. A number that is not
                // numeric makes Convert.ToInt32 throw.
                if (roomCard != null && !string.IsNullOrEmpty(roomCard.CardNumber))
                {
                    cardNumber = Convert.ToInt32(roomCard.CardNumber);
                }
                ms.Write(BitConverter.GetBytes(cardNumber), 0, 4);

                //语音播报编号
                ms.Write(new byte[2], 0, 2);

                //装配
                SystemHeader header = CreateSystemHeader((int)ms.Length - structSize);

                // The header is created for the 8 payload bytes and written over the space
                // reserved at offset 0.
                byte[] headerData = StructConverter.StructToBytes(header);
                ms.Seek(0, SeekOrigin.Begin);
                ms.Write(headerData, 0, headerData.Length);

                return ms.ToArray();
            }
        }

        private InsertCardPacket? DecodeInsertCardPacket(byte[] data, int startIndex)
        {
            // The "as" cast yields null when the converter returns anything other than an
            // InsertCardPacket, and Process then does nothing after its reply.
            return StructConverter.BytesToStruct(data, startIndex, typeof(InsertCardPacket)) as InsertCardPacket?;
        }

        public override CommandType CommandType
        {
            // This receiver handles packets of the InsertCard command type.
            get { return CommandType.InsertCard; }
        }
    }
}
