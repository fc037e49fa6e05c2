using System;
using System.Runtime.InteropServices;
using Domain;

namespace RCUHost.Protocols
{
    public enum AddressType { 
        DeviceAddress,GroupAddress
    }

    /// <summary>
    /// Pack = 1 keeps these layouts byte-exact, with no padding between fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DeviceHeader
    {
        public Byte NodeAddr;
        /// <summary>
        /// Two bytes here, unlike the one-byte CmdType in SystemHeader.
        /// </summary>
        public ushort CmdType;
        public Byte AskAck;
        public HostNumber RoomNumber;
    }

    /// <summary>
    /// Some values are shared: RoomControl and ConnectingRoom are both 0x10, SetRCULog and
    /// TFTPLog_Setting 0xD9, and ReceiveRCULog and TFTPLog 0xDA. Such a byte cannot tell those
    /// names apart.
    /// </summary>
    public enum CommandType : byte
    {
        TimerReport = 0x34,
        SearchHost = 0X01,
        Heart = 0X02,
        InsertCard = 0X03,
        ServiceRequest = 0X04,
        AlarmStatus = 0X05,
        AirConditionStatus = 0X06,
        EnergySavingMode = 0X07,
        SyncTime = 0X08,
        RoomControl = 0X10,
        UpdateHost = 0X0A,
        UpdateConfig = 0XA2,
        UpdateProgressBar = 0xB6,
        UploadCurrentVersion = 0X0B,
        RoomStatusChanged = 0X0C,
        LightScene = 0X0D,
        RoomStatus = 0X0E,
        NewRoomStatus = 0x36,
        DeviceControl = 0X0F,
        ConnectingRoom = 0X10,
        NetworkSetting = 0X11,
        Service = 0X12,
        AirProperty = 0X13,
        WordsReport = 0X14,//文字询问的应答
        TvControl = 0X21,
        HostAuthorization = 0X22,//主机授权
        CurtainControl = 0X23,
        PowerSupplyControl = 0X24, //联动电源控制
        UnlockControl = 0X25,
        MusicControl = 0X26,
        SetMAC = 0X27,
        SetDeviceSecret = 0X28,
        GetHostSecret = 0X29,
        TFTPUpdate = 0X68,
        FTPUpdate = 0X69,

        GetRegister = 0X30,
        SetRegister = 0X31,

        AskRoomStatus = 0X32,
        //读取RCU信息
        RCUInfo = 0XB1,
        ExplainDomainIP = 0xD6,

        //设置和查询远程日志
        SetRCULog = 0XD9,
        //查询远程日志
        ReceiveRCULog = 0XDA,

        //返回酒店时间
        HotelTime=0xDB,

        TFTPLog = 0xDA,
        TFTPLog_Setting = 0xD9,

        // Values the code does not give, chosen once (DESIGN.md). HostServer answers RoomStatusUpdate
        // and Upgrade as "0E 01", and looks up the receivers of AskRoomStatus, RoomStatusChanged and
        // HostAuthorization (whose command the server never sends) under AskRoomStatusUpdate,
        // UpgradeReport and BTBPatrol. SyncTimeReceiver's comment says DealWwith's SendRoomState gate
        // withholds the time sync, so SendRoomState is SyncTime. The rest are free numbers.
        Upgrade = 0X01,
        HeartBeat = 0X02,
        UpgradeReport = 0X0C,
        RoomStatusUpdate = 0X0E,
        BTBPatrol = 0X22,
        AskRoomStatusUpdate = 0X32,
        ThreeF = 0X3F,
        ProtectReport = 0X40,
        TakeCardReport = 0X41,
        TouChuanDataReport = 0X42,
        QingQiuHuiFu = 0X43,
        BaoJingPower = 0X44,
        MenKa = 0X45,
        RegisterResetReport = 0X46,
        GaoJing_NoUser = 0X47,
        SendRoomState = 0X08,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SystemHeader
    {
        public const string SYSTEM_ID = "T3SA";
        public const ushort SIGNATURE = 0X55AA;
        public ushort Signature;
        public ushort FrameLength;
        /// <summary>
        /// With default ANSI marshalling each Char takes one byte, so SystemID fills four bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Char[] SystemID;
        public byte CmdType;
        public ushort FrameNo;
        public HostNumber HostNumber;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UploadCurrentVersionPacketReply
    {
        /// <summary>
        /// ByValTStr keeps one byte for the terminator, so at most 16 characters fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string Version;
        public ushort CRC;
    }
}
