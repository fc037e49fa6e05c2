using System;

namespace CommonEntity
{
    /// <summary>
    /// Cached air-conditioner state of one loop.
    /// </summary>
    public class AirConditionData
    {
        public int AirStatus { get; set; }
        public int CurrentTemp { get; set; }
        public int SettingTemp { get; set; }
        public int Mode { get; set; }
        public int FanSpeed { get; set; }
        public int Valve { get; set; }
        public DateTime UpdateTime { get; set; }
    }

    /// <summary>
    /// Cached projection of Domain.RoomTypeModal.
    /// </summary>
    public class RoomTypeModalCache
    {
        public int ID { get; set; }
        public int RoomTypeID { get; set; }
        public string Name { get; set; }
        public string ModalAddress { get; set; }
        public bool ActiveIndicator { get; set; }
        public int Sort { get; set; }
    }

    /// <summary>
    /// Per-device state, Redis partition 2 under HostModalStatus_Prefix_{hostId}_{address}.
    /// </summary>
    public class HostModal_Cache
    {
        public int HostID { get; set; }
        public Domain.DeviceType ModalType { get; set; }
        public RoomTypeModalCache Modal { get; set; }
        public int Status { get; set; }
        public int Brightness { get; set; }
        public AirConditionData AirConditionData { get; set; }
        public DateTime? UpdateTime { get; set; }
        public int Time { get; set; }
    }

    /// <summary>
    /// 定时报告数据: one reported loop of the timed energy report.
    /// </summary>
    public class DingShiReportDate
    {
        public int HostID { get; set; }
        public string Address { get; set; }
        public string DeviceType { get; set; }
        public int Status { get; set; }
        public int Brightness { get; set; }
        public int CurrentTemp { get; set; }
        public int SettingTemp { get; set; }
        public int FanSpeed { get; set; }
        public int Mode { get; set; }
        public int Valve { get; set; }
    }

    /// <summary>
    /// Element of ISysHotelRepository.GetNeedData(); no member is used.
    /// </summary>
    public class KongQi
    {
    }

    /// <summary>
    /// ECO air-con task, Redis partition 1 under LieECOTask_{hotel}_{room}.
    /// </summary>
    public class LieECOTaskExtra
    {
        public string MissionKey { get; set; }
        public string HostNUMBER { get; set; }
        public string MAC { get; set; }
        public string ModalAddress { get; set; }
        public int FanSpeed { get; set; }
        public int Mode { get; set; }
        public int SetTemperatureValue { get; set; }
    }

    /// <summary>
    /// Online event of an RCU.
    /// </summary>
    public class OnOffLineData
    {
        public string HostNumber { get; set; }
        public string HotelCode { get; set; }
        public string CurrentStatus { get; set; }
        public string EndPoint { get; set; }
        public DateTime CurrentTime { get; set; }
    }
}
