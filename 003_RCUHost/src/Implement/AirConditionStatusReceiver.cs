/*
 * Builds air-conditioner command frames and sends them to a host. Each public method turns its
 * arguments into a body. The body is either a full settings struct taken from a HostAir record, or
 * a small property record of air number, property code and value bytes. The body is framed behind
 * a SystemHeader and passed to SendAndPushCommandQueue with the host's number and MAC. The
 * property setters all share CreateAirPropertyDataPacket, which reserves room for the header,
 * writes the body, and fills in the header last once the body length is known. Times are sent as
 * two bytes (hour, minute), and compensatory temperature as one sign-and-magnitude byte.
 */
using System;
using System.IO;
using Common;
using Domain;
using RCUHost.Protocols;
using Dao;

namespace RCUHost.Implement
{
    /// <summary>
    /// 空调状态参数接收
    /// </summary>
    public class AirConditionStatusReceiver : GenericReceiverBase, IAirConditionStatusReceiver
    {
        #region 对象注入
        private IHostRepository _HostRepository;
        public IHostRepository HostRepository { get => _HostRepository; set => _HostRepository = value; }
        private IHostAirRepository _HostAirRepository;
        public IHostAirRepository HostAirRepository { get => _HostAirRepository; set => _HostAirRepository = value; }
        #endregion

        #region IAirConditionStatusReceiver 成员

        /// <summary>
        /// 发送【空调状态参数设置】命令
        /// </summary>
        /// <param name="host">目的主机</param>
        /// <param name="hostAir">参数</param>
        public void SendAirConditionSetting(HostAir hostAir, Domain.Host host)
        {
            // The whole settings block goes out as one frame; CreateAirConditionSettingDataPacket
            // defines its layout.
            byte[] data = CreateAirConditionSettingDataPacket(hostAir);
            SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
        }

        /// <summary>
        /// 设置空调相关属性
        /// </summary>
        /// <param name="host">目的主机</param>
        /// <param name="airNo">空调编号</param>
        /// <param name="property">属性</param>
        /// <param name="status">属性对应的状态</param>
        /// <param name="seasonData"></param>
        public void SetAirProperty(Domain.Host host, int airNo, AirProperty property, int status, byte[] seasonData = null)
        {
            // The four rejected properties need multi-byte or converted values, so callers must
            // use SetCompensatoryTemp, SetLockTemp, SetSleepMode or SetTimeSetting for them. Every
            // other property is encoded here.
            switch (property)
            {

                case AirProperty.CompensatoryTemp:
                case AirProperty.IsLock:
                case AirProperty.SleepSetting:
                case AirProperty.TimeSetting:
                    throw new ApplicationException("无效的属性值，请使用对应方法设置。");
            }
            byte[] statusData = new byte[1];
            // For SeasonSetting the caller's array is sent unchanged as the value bytes. A null or
            // empty seasonData makes CreateAirPropertyDataPacket throw ArgumentNullException.
            if (property == AirProperty.SeasonSetting)
            {
                statusData = new byte[12];
                statusData = seasonData;
            }
            else
            {
                // The cast keeps only the low 8 bits of status, so 300 becomes 44 in an unchecked
                // context.
                statusData[0] = (byte)status;
            }

            byte[] data = CreateAirPropertyDataPacket(airNo, property, statusData);
            SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
        }

        /// <summary>
        /// 设置空调补偿温度
        /// </summary>
        /// <param name="host">目的主机</param>
        /// <param name="airNo">空调编号</param>
        /// <param name="compensatoryTemp">补偿温度</param>
        public void SetCompensatoryTemp(Domain.Host host, int airNo, float compensatoryTemp)
        {
            byte[] statusData = new byte[1];

            // Example: 2.5 degrees becomes 25 (0x19), and -2.5 becomes 0x99 (25 plus the 0x80 sign
            // bit).
            statusData[0] = ConvertCompensatoryTempToHost(compensatoryTemp);

            byte[] data = CreateAirPropertyDataPacket(airNo, AirProperty.CompensatoryTemp, statusData);
            SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
        }

        /// <summary>
        /// 锁定空调设定温度
        /// </summary>
        /// <param name="host">目的主机</param>
        /// <param name="airNo">空调编号</param>
        /// <param name="isLock">是否锁定温度</param>
        /// <param name="lockTemp">锁定温度</param>
        public void SetLockTemp(Domain.Host host, int airNo, bool isLock, int lockTemp)
        {
            // The value bytes are the lock flag (1 or 0) and then the lock temperature. The body
            // is air number, property, 2 value bytes and 2 trailing zeros, 6 bytes in all.
            byte[] statusData = new byte[2];
            statusData[0] = (byte)(isLock ? 1 : 0);
            statusData[1] = (byte)lockTemp;

            byte[] data = CreateAirPropertyDataPacket(airNo, AirProperty.IsLock, statusData);
            SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
        }

        /// <summary>
        /// 设置空调睡眠模式参数
        /// </summary>
        /// <param name="host">目的主机</param>
        /// <param name="airNo">空调编号</param>
        /// <param name="sleepFlag">睡眠模式开关标志</param>
        /// <param name="sleepDevition">睡眠模式温度偏移量</param>
        /// <param name="sleepStartTime">睡眠模式开始时间</param>
        /// <param name="sleepEndTime">睡眠模式结束时间</param>
        public void SetSleepMode(Domain.Host host, int airNo, bool sleepFlag,
                            int sleepDevition, string sleepStartTime, string sleepEndTime)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    // BinaryWriter writes the bool as one byte, 1 or 0. The value is 6 bytes:
                    // flag, offset, start hour and minute, end hour and minute.
                    writer.Write(sleepFlag);
                    writer.Write((byte)sleepDevition);
                    writer.Write(ConvertTimeToBytes(sleepStartTime)); //把时间字符转成byte
                    writer.Write(ConvertTimeToBytes(sleepEndTime)); //把时间字符转成byte

                    // The frame is built inside the usings while the stream is still open; ToArray
                    // returns everything written so far.
                    byte[] data = CreateAirPropertyDataPacket(airNo, AirProperty.SleepSetting, ms.ToArray());
                    SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
                }
            }
        }

        /// <summary>
        /// 设置空调定时参数
        /// </summary>
        /// <param name="host">目的主机</param>
        /// <param name="airNo">空调编号</param>
        /// <param name="timeFlag">定时开关标志</param>
        /// <param name="startTime1">定时1开始时间</param>
        /// <param name="endTime1">定时1结束时间</param>
        /// <param name="startTime2">定时2开始时间</param>
        /// <param name="endTime2">定时2结束时间</param>
        /// <param name="startTime3">定时3开始时间</param>
        /// <param name="endTime3">定时3结束时间</param>
        public void SetTimeSetting(Domain.Host host, int airNo, bool timeFlag, string startTime1, string endTime1,
                        string startTime2, string endTime2, string startTime3, string endTime3)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    // The value is 13 bytes: the flag, then three start/end pairs of hour and
                    // minute bytes in the order written below.
                    writer.Write(timeFlag);
                    writer.Write(ConvertTimeToBytes(startTime1)); //开始时间1
                    writer.Write(ConvertTimeToBytes(endTime1)); //结束时间1
                    writer.Write(ConvertTimeToBytes(startTime2)); //开始时间2
                    writer.Write(ConvertTimeToBytes(endTime2)); //结束时间2
                    writer.Write(ConvertTimeToBytes(startTime3)); //开始时间3
                    writer.Write(ConvertTimeToBytes(endTime3)); //结束时间3

                    byte[] data = CreateAirPropertyDataPacket(airNo, AirProperty.TimeSetting, ms.ToArray());
                    SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
                }
            }
        }
        #endregion

        #region GenericReceiverBase 成员
        /// <summary>
        /// 获取命令类型
        /// </summary>
        public override CommandType CommandType
        {
            // CreateAirPropertyDataPacket also passes this same command type explicitly when it
            // builds its header.
            get { return CommandType.AirConditionStatus; }
        }
        #endregion

        #region private methods
        /// <summary>
        /// 创建【空调状态参数设置】数据包
        /// </summary>
        /// <param name="hostAir">空调参数</param>
        /// <returns>返回命令</returns>
        private byte[] CreateAirConditionSettingDataPacket(HostAir hostAir)
        {
            // SystemHeader is a struct (ReceiverContext exposes it as nullable), so FrameLength
            // must be set before StructToBytes copies it. Here FrameLength is header plus packet;
            // the property frames pass only the body length.
            SystemHeader systemHeader = CreateSystemHeader();
            AirConditionSettingPacket packet = CreateAirConditionSettingPacket(hostAir);
            int modalStatusSize = StructConverter.SizeOf(systemHeader) + StructConverter.SizeOf(packet);
            systemHeader.FrameLength = (ushort)modalStatusSize;
            byte[] dataPacket = new byte[modalStatusSize];
            byte[] systemHeaderData = StructConverter.StructToBytes(systemHeader);
            // The header bytes go first and the packet bytes directly after them, filling the
            // array exactly.
            Array.Copy(systemHeaderData, 0, dataPacket, 0, systemHeaderData.Length);
            byte[] packetData = StructConverter.StructToBytes(packet);
            Array.Copy(packetData, 0, dataPacket, systemHeaderData.Length, packetData.Length);

            return dataPacket;
        }

        /// <summary>
        /// 创建【空调状态参数设置】数据包包数据
        /// </summary>
        /// <param name="hostAir">空调参数</param>
        /// <returns></returns>
        private AirConditionSettingPacket CreateAirConditionSettingPacket(HostAir hostAir)
        {
            // Convert.ToByte throws OverflowException for numeric values outside 0–255 instead of
            // truncating, so one out-of-range HostAir field fails the whole send. AirNo is taken
            // from the modal type's ID.
            AirConditionSettingPacket packet = new AirConditionSettingPacket
            {
                AirNo = Convert.ToByte(hostAir.Modal.ModalType.ID),
                OnOff = Convert.ToByte(hostAir.OnOff),
                SettingTemp = Convert.ToByte(hostAir.SettingTemp),
                CompensatoryTemp = ConvertCompensatoryTempToHost(hostAir.CompensatoryTemp),
                Speed = Convert.ToByte(hostAir.Speed),
                Mode = Convert.ToByte(hostAir.Mode),
                IsLockTemp = Convert.ToByte(hostAir.IsLockTemp),
                LockTemp = Convert.ToByte(hostAir.LockTemp),
                KeepTemp = Convert.ToByte(hostAir.KeepTemp),
                InitTemp = Convert.ToByte(hostAir.InitTemp),
                HighTemp = Convert.ToByte(hostAir.HightTemp),
                LowerTemp = Convert.ToByte(hostAir.LowerTemp),
                ColdHotSwitchDelayTime = Convert.ToByte(hostAir.ColdHotSwitchDelayTime),
                ColdHotMode = Convert.ToByte(hostAir.ColdHotMode),
                DeadTemp = Convert.ToByte(hostAir.DeadTemp),
                HotDevition = Convert.ToByte(hostAir.HotDevition),
                ColdDevition = Convert.ToByte(hostAir.ColdDevition),
                WelcomeTime = Convert.ToByte(hostAir.WelcomeTime),
                RelateRoomStatus = Convert.ToByte(hostAir.RelateRoomStatus),
                RelateDoorContact = Convert.ToByte(hostAir.RelateDoorContact),
                FanStop = Convert.ToByte(hostAir.FanStop),
                DisableFanHighSpeed = Convert.ToByte(hostAir.DisableFanHighSpeed),

                SleepFlag = Convert.ToByte(hostAir.SleepFlag),
                SleepStartTime = ConvertTimeToBytes(hostAir.SleepStartTime),
                SleepEndTime = ConvertTimeToBytes(hostAir.SleepEndTime),
                SleepDevition = Convert.ToByte(hostAir.SleepDevition),

                TimeFlag = Convert.ToByte(hostAir.TimeFlag),
                TimeStartTime1 = ConvertTimeToBytes(hostAir.TimeStartTime1),
                TimeEndTime1 = ConvertTimeToBytes(hostAir.TimeEndTime1),
                TimeStartTime2 = ConvertTimeToBytes(hostAir.TimeStartTime2),
                TimeEndTime2 = ConvertTimeToBytes(hostAir.TimeEndTime2),
                TimeStartTime3 = ConvertTimeToBytes(hostAir.TimeStartTime3),
                TimeEndTime3 = ConvertTimeToBytes(hostAir.TimeEndTime3),
            };

            return packet;
        }

        /// <summary>
        /// 创建设置空调属性相关操作命令数据
        /// </summary>
        /// <param name="airNo">空调编号</param>
        /// <param name="perperty">空调属性</param>
        /// <param name="data">属性对应数据值</param>
        /// <returns>返回命令数据</returns>
        private byte[] CreateAirPropertyDataPacket(int airNo, AirProperty perperty, byte[] data)
        {
            // An empty array is rejected as well as null, so every property frame carries at least
            // one value byte.
            if (data == null || data.Length == 0)
            {
                throw new ArgumentNullException("data");
            }

            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    int systemHeaderSize = StructConverter.SizeOf(typeof(SystemHeader));
                    // Seeking past the end of the empty stream leaves a zero-filled gap exactly
                    // the header's size, which is overwritten at the end.
                    ms.Seek(systemHeaderSize, SeekOrigin.Begin);
                    bw.Write((byte)airNo);
                    bw.Write((byte)perperty);
                    bw.Write(data);
                    // Two zero bytes follow the value bytes in every property body.
                    bw.Write(new byte[2] { 0x00, 0x00 });
                    //增加数据头
                    SystemHeader systemHeader = CreateSystemHeader(CommandType.AirConditionStatus, (int)ms.Length - systemHeaderSize);
                    byte[] headData = StructConverter.StructToBytes(systemHeader);
                    // The header is written last because its length depends on the body. Writing
                    // it at offset 0 fills the reserved gap without changing the stream length.
                    ms.Seek(0, SeekOrigin.Begin);
                    bw.Write(headData);

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// 把时间转成byte
        /// </summary>
        /// <param name="time">格式HH:mm的时间</param>
        /// <returns>返回数据</returns>
        private byte[] ConvertTimeToBytes(string time)
        {
            byte[] result = new byte[2];
            // A null or empty time gives {0, 0}. "08:30" splits into "08" and "30" and becomes {8,
            // 30}. A string without a colon throws IndexOutOfRangeException, and parts that are
            // not numbers or don't fit a byte throw from Convert.ToByte.
            if (!string.IsNullOrEmpty(time))
            {
                string[] hhmm = time.Split(':');
                result[0] = Convert.ToByte(hhmm[0]);
                result[1] = Convert.ToByte(hhmm[1]);
            }

            return result;
        }

        /// <summary>
        /// 将补偿温度转换为主机补偿温度
        /// </summary>
        /// <param name="temp">补偿温度</param>
        /// <returns></returns>
        private byte ConvertCompensatoryTempToHost(float temp)
        {
            // The magnitude is in tenths of a degree, rounded down; -1.57 gives 15.7, floored to
            // 15. Magnitudes of 25.6 degrees or more don't fit a byte and throw OverflowException.
            byte result = Convert.ToByte(Math.Floor(Math.Abs(temp * 10)));

            if (temp >= 0)
            {
                return result |= 0x00;
            }
            else
            {
                // Negative values set bit 7 as the sign, so 15 becomes 0x8F; non-negative values
                // are returned unchanged.
                return result |= 0x80;
            }
        }
        #endregion
    }
}
