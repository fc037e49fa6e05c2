/*
 * Builds outgoing frames for three host commands and raises or clears room alarms from host state.
 * Each receiver wraps a payload in the base class's system header, sets the header's FrameLength
 * to the full frame size and hands the bytes to a base send method, either Send or
 * SendAndPushCommandQueue. The alarm handler reads a per-hotel enable setting and tests the host's
 * card, door, status and safe-switch fields. It then marks the matching per-host room-service
 * entry as raised and opens a service record, or clears both, and some alarms defer the raise
 * through a timer. The three repository properties are the only state the handler uses.
 */
using log4net;
using System;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using System.Timers;
using Common;
using Domain;
using RCUHost.Protocols;
namespace RCUHost.Implement
{
    /// <summary>
    /// TFTPDLLServer接收
    /// </summary>
    public class TFTPSettingReceiver : GenericReceiverBase, IT_FTPSettingReceiver
    {


        static readonly ILog logger = LogManager.GetLogger(typeof(TFTPReceiver));
        public override CommandType CommandType
        {
            get 
            {
                return CommandType.SetRCULog;
            }
        }
        public override void Process(ReceiverContext context)
        {
            
        }
        /// <summary>
        /// The frame is the header, then the caller's data unchanged, then two zero bytes, and
        /// FrameLength counts all three. For example, a 10-byte payload with an H-byte header gives
        /// a frame of H + 12 bytes.
        /// </summary>
        public byte[] CreateDataPacket_Setting( byte[] data)
        {
            var header= CreateSystemHeader();
            int PacketLen = StructConverter.SizeOf(header)+data.Length + 2;

            // The cast keeps only the low 16 bits, so a frame must stay below 65536 bytes or the
            // recorded length wraps.
            header.FrameLength = (ushort)(PacketLen);
            // The capacity is only a size hint; ToArray returns just the bytes that were written.
            using (MemoryStream ms = new MemoryStream(PacketLen))
            {

                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    //写入头
                    bw.Write(StructConverter.StructToBytes(header));

                    bw.Write(data);

                    // The two trailing zero bytes match the +2 in PacketLen, and nothing in this
                    // method fills them in.
                    bw.Write(new byte[2]);

                    return ms.ToArray();
                }
            }
        }
        /// <summary>
        /// Sends once through the base Send and does not push the frame into the command queue,
        /// unlike the other receivers here.
        /// </summary>
        public void Send_Setting_Data(byte[] data, string hostnumber, string mac)
        {
            var sendData = CreateDataPacket_Setting(data);
            Send(sendData, hostnumber, mac);


        }
    }


    public class HostRegisterSetReceiver : GenericReceiverBase, IHostRegisterSetReceiver
    {

        /// <summary>
        /// Passing an empty array makes CreateDevicePacket build the payload from the host's own
        /// fields.
        /// </summary>
        public void Send(Host host)
        {
            var sendData = CreateDevicePacket(host, new byte[0]);
            SendAndPushCommandQueue(sendData, host.HostNumber, host.MAC);

        }
        
        /// <summary>
        /// A non-empty sendData is framed as it is, and an empty one falls back to the host-derived
        /// payload, so calling this overload with new byte[0] behaves like Send(host). A null array
        /// throws at the Length check.
        /// </summary>
        public void Send(Host host,byte[] sendData)
        {
            var sendData2 = CreateDevicePacket(host, sendData);
            SendAndPushCommandQueue(sendData2, host.HostNumber, host.MAC);

        }

        private byte[] CreateDevicePacket(Host host, byte[] sendData)
        {
            var header = CreateSystemHeader();
            byte[] data = sendData.Length>0? sendData:CreateDeviceDataPacket(host);
            // Same layout as the setting frame: header, payload and two trailing zero bytes, with
            // FrameLength covering all of them.
            int PacketLen = StructConverter.SizeOf(header) + data.Length + 2;

            header.FrameLength = (ushort)(PacketLen);
            using (MemoryStream ms = new MemoryStream(PacketLen))
            {

                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    //写入头
                    bw.Write(StructConverter.StructToBytes(header));

                    bw.Write(data);

                    bw.Write(new byte[2]);

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// The payload starts with the byte 0x0B. It is followed by fixed four-byte prefixes, each
        /// carrying a four-byte value: the hotel code, the host ID, the room type ID, the room
        /// number in four slices and the room type name in four slices. When every write succeeds
        /// the result is 1 + 11 × 8 = 89 bytes.
        /// </summary>
        private byte[] CreateDeviceDataPacket(Host host)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    bw.Write(new byte[] { 0x0B });
                    //房间号
                    bw.Write(new byte[] { 0x38, 0x00, 0x00, 0x00 });
                    // Convert.ToInt64 needs Code to convert to a whole number, and
                    // Tools.LongToByte4 then writes it as four bytes.
                    bw.Write(Tools.LongToByte4(Convert.ToInt64(host.SysHotel.Code)));
                    //设备号
                    bw.Write(new byte[] { 0x44, 0x00, 0x00, 0x00 });
                    // Only the first four bytes of BitConverter's machine-order encoding of the ID
                    // are written; on a little-endian machine these are its low-order bytes.
                    bw.Write(BitConverter.GetBytes(host.ID), 0, 4);
                    //房态
                    bw.Write(new byte[] { 0x48,0,0,0 });
                    bw.Write(Tools.LongToByte4(Convert.ToInt64(host.RoomType.ID)));

                    //房号
                    var roomNumBuf = Tools.GetBytes(host.RoomNumber, 16);
                    //房号
                    bw.Write(new byte[] { 0x00, 0x01, 0x00, 0x00 });
                    // The room number buffer goes out as four 4-byte slices, each behind its own
                    // prefix, with the prefix's first byte stepping by 4 (0x00, 0x04, 0x08, 0x0C).
                    // The slices read up to offset 16, so a shorter buffer would make Write throw
                    // ArgumentException.
                    bw.Write(roomNumBuf, 0, 4);
                    bw.Write(new byte[] { 0x04, 0x01, 0x00, 0x00 });
                    bw.Write(roomNumBuf, 4, 4);
                    bw.Write(new byte[] { 0x08, 0x01, 0x00, 0x00 });
                    bw.Write(roomNumBuf, 8, 4);
                    bw.Write(new byte[] { 0x0C, 0x01, 0x00, 0x00 });
                    bw.Write(roomNumBuf, 12, 4);
                    //备用字段
                    var data = Tools.GetBytes(host.RoomType.Name, 16);

                    // The room type name is sliced the same way, continuing the prefixes from 0x10
                    // to 0x1C, and carries the same 16-byte length requirement.
                    bw.Write(new byte[] { 0x10, 0x01, 0x00, 0x00 });
                    bw.Write(data, 0, 4);
                    bw.Write(new byte[] { 0x14, 0x01, 0x00, 0x00 });
                    bw.Write(data, 4, 4);
                    bw.Write(new byte[] { 0x18, 0x01, 0x00, 0x00 });
                    bw.Write(data, 8, 4);
                    bw.Write(new byte[] { 0x1C, 0x01, 0x00, 0x00 });
                    bw.Write(data, 12, 4);
                    
                    return ms.ToArray();
                }

            }
        }

        public override CommandType CommandType
        {
            get
            {
                return Protocols.CommandType.SetRegister;
            }
        }
    }

    public class RoomStatusChangedReceiver : GenericReceiverBase, IRoomStatusChangedReceiver
    {
        /// <summary>
        /// Keeps only the first 16 bytes of the base frame, then appends the byte 1 and two zero
        /// bytes. When the base frame has at least 16 bytes, the sent frame is 19 bytes whatever
        /// its original length.
        /// </summary>
        public void SendRoomStatus(Host host, RoomStatus status)
        {
            var sendData = CreateRoomStatusChangedRequestPacket(status);
            var buf = sendData.Take(16).ToList();
            buf.Add((byte)1);
            buf.AddRange(new byte[]{0x00, 0x00});
            SendAndPushCommandQueue(buf.ToArray(), host.HostNumber, host.MAC);//将房态放入命令队列

        }

        /// <summary>
        /// Sends the base frame unchanged, including its trailing zero byte.
        /// </summary>
        public void SendRoomStatusSelf(string HostNumber, string Mac, RoomStatus status)
        {
            var sendData = CreateRoomStatusChangedRequestPacket(status);
            SendAndPushCommandQueue(sendData, HostNumber, Mac);//将房态放入命令队列
        }
        /// <summary>
        /// Copies the two caller bytes into positions 9 and 10 before trimming, then builds the
        /// same 19-byte form as SendRoomStatus but with the flag byte 0 instead of 1. FrameNo needs
        /// at least two elements and the base frame at least 11 bytes, or indexing throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void SendRoomStatusSelfWithFrameNo(string HostNumber, string Mac, RoomStatus status,byte[] FrameNo)
        {
            var sendData = CreateRoomStatusChangedRequestPacket(status);
            sendData[9] = FrameNo[0];
            sendData[10] = FrameNo[1];
            var buf = sendData.Take(16).ToList();
            buf.Add((byte)0);
            buf.AddRange(new byte[] { 0x00, 0x00 });
            SendAndPushCommandQueue(buf.ToArray(), HostNumber, Mac);//将房态放入命令队列
        }
        void ProcessRoomStatus(Host host,RoomStatus roomStatus)
        {
           
            
        }



        public override CommandType CommandType
        {
            get 
            {
                return CommandType.RoomStatusChanged;
            }
        }


        /// <summary>
        /// The frame is the header bytes, then the RoomStatusChangedPacket bytes, then one extra
        /// byte left zero by the new array, and FrameLength counts that byte. The copies assume
        /// StructToBytes returns SizeOf bytes for each struct; longer output would make Array.Copy
        /// throw.
        /// </summary>
        private byte[] CreateRoomStatusChangedRequestPacket(RoomStatus status)
        {
            var header=CreateSystemHeader();
            var data=CreateRoomStatusChangedPacket(status);
            int PacketLen = StructConverter.SizeOf(header)+StructConverter.SizeOf(data);
            PacketLen +=1;
            header.FrameLength = (ushort)(PacketLen);
            byte[] SendData = new byte[PacketLen];
            byte[] buf=StructConverter.StructToBytes(header);
            Array.Copy(buf, 0, SendData, 0, buf.Length);
            byte[] buf2 = StructConverter.StructToBytes(data);
            Array.Copy(buf2, 0, SendData, buf.Length, buf2.Length);

            return SendData;
        }

        private RoomStatusChangedPacket CreateRoomStatusChangedPacket(RoomStatus status)
        {
            // Only Status is set, from the low eight bits of the status ID, so an ID of 258 would
            // send 2. Any other struct fields keep their defaults.
            return new RoomStatusChangedPacket()
            {
                Status=(byte)status.ID
            };

        }

    }

    /// <summary>
    /// 异常报警处理
    /// </summary>
    public class AbnormalAlarmHandler
    {


        /// <summary>
        /// 门开了但无卡
        /// </summary>
        /// <param name="host"></param>
       public void FKRZFMG(Host host)
       {

           // A05 enables this alarm for the hotel; when it is absent nothing changes, not even a
           // reset of C06.
           var setting = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A05");
           if (setting != null)//开启离房告知门开了但无卡报警
           {

               Action delayAction = null;
               bool isInApartment = false;//是否离开房间
               // The C06 entry's Status marks the alarm as raised. Without the entry, the
               // condition below fails and the reset branch also does nothing.
               var abnormity = RoomServiceRepository.Get(host.ID, "C06");
               // Raises only when the entry exists, a card is present whose type ID is not 32, and
               // the door reads open (DoorLockStatus false). Any other combination leaves
               // isInApartment false and goes to the reset below.
               if (abnormity!=null&& host.RoomCard!=null&&host.RoomCard.RoomCardType!=null&&host.RoomCard.RoomCardType.ID!=32&&!host.DoorLockStatus)//房卡已拔掉，门开了（DoorLockStatus false开 true关）
               {

                   isInApartment = true;
                   
                   var delay = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A06");
                 
                   // A06 gives the delay in seconds; a missing setting or a value of zero raises
                   // at once.
                   if (delay == null || Convert.ToInt16(delay.Value) == 0)//没有延迟，直接报警
                   {
                       //门开了但无卡报警
                       if (!abnormity.Status)//未报警
                       {
                           abnormity.Status = true;//报警
                           abnormity.StartTime = DateTime.Now;
                           RoomServiceRepository.Update(abnormity);

                           var alarm = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C06");
                           var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C06", true);
                           // A record is created only when the hotel has a C06 alarm setting and
                           // the lookup with true finds no C06 record for the host, so repeated
                           // raises do not stack records.
                           if (alarm != null && serviceRecord == null)
                           {
                               serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, alarm);
                               RoomServiceRecordRepository.Save(serviceRecord);

                           }

                       }
                   }
                   else
                   {
                       // Seconds become milliseconds for the timer, so a value of 30 gives 30000.
                       // Convert.ToInt16 limits the setting to -32768..32767.
                       int second = Convert.ToInt16(delay.Value) * 1000;
                       // The lambda closes over the abnormity object read now. When the timer
                       // fires it checks that object's Status rather than reloading the entry, and
                       // it does not look at the door or card again.
                       delayAction = () =>
                       {
                           if (!abnormity.Status)//未报警
                           {
                               abnormity.Status = true;//报警
                               abnormity.StartTime = DateTime.Now;
                               RoomServiceRepository.Update(abnormity);

                               var alarm = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C06");
                               var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C06", true);
                               if (alarm != null && serviceRecord == null)
                               {
                                   serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, alarm);
                                   RoomServiceRecordRepository.Save(serviceRecord);

                               }

                           }

                       };



                       // isInApartment is already true here, so a pending delay never triggers the
                       // reset below during the same call.
                       Tools.SetTimeout(second, delayAction);


                   }
               }
               // Only an entry that is currently raised is cleared. StartTime is overwritten with
               // the clear time, and the open C06 record, if any, gets Status false and an
               // EndTime.
               if (!isInApartment)
               {
                  
                   if (abnormity != null)//门开了但无卡复位
                   {
                       if (abnormity.Status)
                       {

                           abnormity.Status = false;
                           abnormity.StartTime=DateTime.Now;
                           RoomServiceRepository.Update(abnormity);
                           var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C06", true);
                           if (serviceRecord != null)
                           {
                               serviceRecord.Status = false;
                               serviceRecord.EndTime = DateTime.Now;//服务器时间
                               RoomServiceRecordRepository.Update(serviceRecord);
                           }
                       }
                       
                   }
               }

           }
       }

        /// <summary>
       /// 客人离开
        /// </summary>
        /// <param name="host"></param>
       public void KRZFMK(Host host)
       {
            Action delayAction = null;
           // A01 enables the guest-left alarm; without it neither the raise nor the reset of C01
           // runs.
           var setting = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A01");//是否开启客户离开报警
           if (setting != null)
           {


               //客人离开报警
               if (host.RoomCard!=null&&host.RoomCard.RoomCardType!=null&&host.RoomCard.RoomCardType.ID == 32 && host.DoorLockStatus)//关门了
               {


                   // Raising is chosen when a card of type ID 32 is present and the door reads
                   // closed (DoorLockStatus true). A02 then sets a delay in seconds, and a missing
                   // setting or a value of zero raises at once.
                   var setting2 = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A02");//有关门延迟
                   if (setting2 == null || Convert.ToInt16(setting2.Value) == 0)
                   {
                       // The C01 entry is looked up inside each branch; with no entry, the raise
                       // does nothing.
                       var abnormity = RoomServiceRepository.Get(host.ID, "C01");
                       if (abnormity != null)
                           if (!abnormity.Status)//未报警
                           {

                               abnormity.Status = true;
                               abnormity.StartTime = DateTime.Now;
                               RoomServiceRepository.Update(abnormity);

                               var alarm = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C01");
                               var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C01", true);
                               if (alarm != null && serviceRecord == null)
                               {
                                   serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, alarm);
                                   RoomServiceRecordRepository.Save(serviceRecord);

                               }

                           }

                       
                   }
                   else
                   {
                       int second = Convert.ToInt16(setting2.Value) * 1000;

                       // Unlike FKRZFMG, this lambda reloads the C01 entry when the timer fires,
                       // so it acts on whatever Status is stored at that moment. It does not
                       // re-check the card or door.
                       delayAction = () =>
                      {
                          var abnormity = RoomServiceRepository.Get(host.ID, "C01");
                          if (abnormity != null)
                          {

                              if (!abnormity.Status)//未报警
                              {
                                  abnormity.Status = true;
                                  abnormity.StartTime = DateTime.Now;
                                  RoomServiceRepository.Update(abnormity);

                                  var alarm = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C01");
                                  var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C01", true);
                                  if (alarm != null && serviceRecord == null)
                                  {
                                      serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, alarm);
                                      RoomServiceRecordRepository.Save(serviceRecord);

                                  }

                              }
                          }
                      };
                       // Another call before the timer fires schedules a second action. Once the
                       // first action has saved Status true, the reloaded Status makes the later
                       // one a no-op.
                       Tools.SetTimeout(second, delayAction);
                   }
               }
               else//开门复位
               {
                   // Any state other than the raise condition, such as an open door or another
                   // card type, clears a raised C01 entry and closes its open record.
                   var abnormity = RoomServiceRepository.Get(host.ID, "C01");
                   if (abnormity != null)
                   {
                       if (abnormity.Status)
                       {
                           abnormity.Status = false;
                           abnormity.StartTime = DateTime.Now;
                           RoomServiceRepository.Update(abnormity);

                           var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C01", true);
                           if (serviceRecord != null)
                           {
                               serviceRecord.EndTime = DateTime.Now;//服务时间
                               serviceRecord.Status = false;
                               RoomServiceRecordRepository.Update(serviceRecord);
                           }
                       }
                   }

                  

               }
           }
       }

        
        /// <summary>
        /// 房间无门卡
        /// </summary>
        /// <param name="host"></param>
       public void WRFMK(Host host)
       {
           // A03 enables the no-card alarm on C02. The flow mirrors KRZFMK, with A04 as the delay
           // in seconds.
           var setting = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A03");
           if (setting != null)
           {
               Action delayAction = null;
               //房间无门卡
               if (host.RoomCard==null&&host.DoorLockStatus)//关门了
               {

                   
                   // Reached only when the host has no RoomCard and the door reads closed.
                   var setting2 = AlarmSettingRepository.Get(host.SysHotel.ID, 'A', "A04");//有关门延迟
                   if (setting2==null||Convert.ToInt16(setting2.Value) == 0)
                   {
                       var abnormity = RoomServiceRepository.Get(host.ID, "C02");
                       if (abnormity != null)
                           if (!abnormity.Status)//未报警
                           {

                               abnormity.Status = true;
                               abnormity.StartTime = DateTime.Now;
                               RoomServiceRepository.Update(abnormity);

                               var alarm = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C02");
                               var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C02", true);
                               if (alarm != null && serviceRecord == null)
                               {
                                   serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, alarm);
                                   RoomServiceRecordRepository.Save(serviceRecord);

                               }


                           }

                      
                   }
                   else
                   {
                       // An A04 value of 5 gives a 5000 ms timeout.
                       int second =Convert.ToInt16(setting2.Value) * 1000;

                       delayAction = () =>
                       {
                           var abnormity = RoomServiceRepository.Get(host.ID, "C02");
                           if (abnormity != null)
                           {

                               if (!abnormity.Status)//未报警
                               {
                                   abnormity.Status = true;
                                   abnormity.StartTime = DateTime.Now;
                                   RoomServiceRepository.Update(abnormity);

                                   var alarm = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C02");
                                   var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C02", true);
                                   if (alarm != null && serviceRecord == null)
                                   {
                                       serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, alarm);
                                       RoomServiceRecordRepository.Save(serviceRecord);

                                   }

                               }
                           }
                       };
                     Tools.SetTimeout(second, delayAction);
                   }
                   
               }
               else//开门复位
               {
                   // Opening the door or having any card present clears a raised C02 entry and
                   // closes its open record.
                   var abnormity = RoomServiceRepository.Get(host.ID, "C02");

                   if (abnormity != null)
                   {
                       if (abnormity.Status)
                       {
                           abnormity.Status = false;
                           abnormity.StartTime = DateTime.Now;
                           RoomServiceRepository.Update(abnormity);
                           var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C02", true);
                           if (serviceRecord != null)
                           {
                               serviceRecord.EndTime = DateTime.Now;//服务时间
                               serviceRecord.Status = false;
                               RoomServiceRecordRepository.Update(serviceRecord);
                           }
                       }

                   }


               }

           }
       }


        /// <summary>
       /// 房门一关闭一断开时是否报警
        /// </summary>
        /// <param name="host"></param>
       public void FKRZBXXK(Host host)
       {
           // Unlike the other three methods, the enable check and the alarm setting are the same
           // category-C C03 entry, and there is no delay, so the state is raised or cleared during
           // this call.
           var setting = AlarmSettingRepository.Get(host.SysHotel.ID, 'C', "C03");//是否开启
           // The room-service entry is fetched by the setting's own Code, while the record lookups
           // below use the literal "C03". Both the setting and the entry must exist; otherwise
           // nothing happens, including no reset.
           var abnormity = setting != null ? RoomServiceRepository.Get(host.ID, setting.Code) : null;

           if (setting != null && abnormity != null)//开启防卡入住报警
           {
             
               bool isAbnormity = false;
               // Raises when a card whose type ID is not 32 is present, the room status ID is 2
               // and SafeStatus is 1; every other state falls through to the reset.
               if (
                  host.RoomCard != null &&
                    host.RoomCard.RoomCardType != null &&
                    host.RoomCard.RoomCardType.ID != 32 &&//不是房卡
                    host.RoomStatus!=null && host.RoomStatus.ID == 2 &&//住客
                    host.SafeStatus == 1//安全开关合上了

                 )
               {
                   isAbnormity = true;

                   
                   if (!abnormity.Status)//未报警
                   {
                       abnormity.Status = true;
                       abnormity.StartTime = DateTime.Now;
                       RoomServiceRepository.Update(abnormity);
                       //创建报警记录
                       var serviceRecord = RoomServiceRecordRepository.Get(host.ID, "C03", true);
                       // The record is built from the C03 setting already in hand, so it is
                       // created whenever the lookup finds no C03 record for the host.
                       if (serviceRecord == null)
                       {
                           serviceRecord = RoomServiceRecordRepository.CreateServiceRecord(host, setting);
                           RoomServiceRecordRepository.Save(serviceRecord);
                       }

                   }
               }
               if (!isAbnormity)
               {
                   // The reset clears only a raised entry, stamps StartTime and closes any open
                   // C03 record with an EndTime.
                   if (abnormity.Status)//复位
                   {
                       abnormity.Status = false;
                       abnormity.StartTime = DateTime.Now;
                       RoomServiceRepository.Update(abnormity);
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


       }


        #region Respositories

        /// <summary>
        /// These public settable properties have no defaults. Each must be assigned before any
        /// handler method runs, and every method calls AlarmSettingRepository first.
        /// </summary>
        public Dao.IAlarmSettingRepository AlarmSettingRepository { get; set; }
        public Dao.IRoomServiceRepository RoomServiceRepository { get; set; }
        public Dao.IRoomServiceRecordRepository RoomServiceRecordRepository { get; set; }
        #endregion

    }
}
