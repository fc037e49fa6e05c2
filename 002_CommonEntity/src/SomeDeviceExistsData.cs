namespace CommonEntity
{
    /// <summary>
    /// 设备是否存在信息实体类
    /// </summary>
    public class SomeDeviceExistsData
    {
        #region 字段作用

        /// <summary>
        /// 主机编号:
        /// 格式：酒店代码+房号+架号+编号；
        /// 如：3D002012 为酒店3D002 801房 第1个控制器 第
        /// 2台主机
        /// </summary>
        public string HostNUMBER { get; set; }
        /// <summary>
        /// 主机IP地址
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 主机MAC地址
        /// </summary>
        public string MAC { get; set; }
        /// <summary>
        /// 子供应商ID
        /// </summary>
        public int HotelID { get; set; }
        /// <summary>
        /// 房型ID
        /// </summary>
        public int RoomTypeID { get; set; }
        /// <summary>
        /// 主机ID
        /// </summary>
        public int HostID { get; set; }
        /// <summary>
        /// pms酒店代码
        /// </summary>
        public string HotelCode { get; set; }
        /// <summary>
        /// 房间号
        /// </summary>
        public string RoomNumber { get; set; }
        /// <summary>
        /// 架号
        /// </summary>
        public int FrameNo { get; set; }
        /// <summary>
        /// 是否有电
        /// </summary>
        public bool PowerSupply { get; set; }
        /// <summary>
        /// 门锁电压
        /// </summary>
        public ushort LockVoltage { get; set; }
        /// <summary>
        /// 主机自身温度
        /// </summary>
        public byte HostTemp { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public string CreatDate { get; set; }
        /// <summary>
        /// 房间类型
        /// </summary>
        public string ModalID { get; set; }
        /// <summary>
        /// 房门感应状态
        /// </summary>
        public bool DoorLockStatus { get; set; }
        /// <summary>
        /// 锁状态
        /// 2023年10月24日 新增初始化设备和收到心跳没数据的时候（锁状态）=1，如果不存在这个值则不变
        /// </summary>
        public int LockStatus { get; set; }
        /// <summary>
        /// 房门感应类型
        /// </summary>
        public Domain.RoomStatus RoomStatus { get; set; }
        /// <summary>
        /// 房卡号
        /// </summary>
        public string RoomCard { get; set; }
        /// <summary>
        /// 邮箱立牌号
        /// </summary>
        public string OutCardTime { get; set; }
        /// <summary>
        /// 房间信息
        /// </summary>
        public Domain.RoomCard RoomCardData { get; set; }

        /// <summary>
        /// 设备状态推送URL
        /// </summary>
        public string DeviceStatusPushURL { get; set; }
        #endregion

        #region 设备AI相关

        /// <summary>
        /// 天猫验证的CUID
        /// </summary>
        public string TianMaoCUID { get; set; }
        /// <summary>
        /// 小度验证的CUID
        /// </summary>
        public string XiaoDuCUID { get; set; }
        /// <summary>
        /// 欢迎语
        /// </summary>
        public string WelcomeSpeech { get; set; }
        /// <summary>
        /// 送别语
        /// </summary>
        public string GoodbyeSpeech { get; set; }
        /// <summary>
        /// 小度在掉电重启后是否重新初始化。 True重新初始化，false不初始化。默认是false
        /// </summary>
        public bool IsPowerOffResetXiaoDu { get; set; }
        /// <summary>
        /// 设备故障推送URL
        /// </summary>
        public string FaultPushURL { get; set; }

        /// <summary>
        /// 欢迎话术禁用开始时间
        /// </summary>
        public string DisableStartTime { get; set; }

        /// <summary>
        /// 欢迎话术禁用结束时间
        /// </summary>
        public string DisableEndTime { get; set; }

        /// <summary>
        /// 欢迎话术是否禁用时间
        /// </summary>
        public bool IsWelcomeDisableTime { get; set; }

        #endregion

    }
}
