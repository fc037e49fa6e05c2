namespace CommonEntity
{
    /// <summary>
    /// Redis and memory cache key prefixes and the log channel. The code gives no values: each one
    /// is chosen here as its own member name (keys shared with outside systems must match theirs).
    /// </summary>
    public static class CacheKey
    {
        public const string AllReadyDealWith01_Prefix = "AllReadyDealWith01_Prefix";
        public const string AllReadyDealWith0E_Prefix = "AllReadyDealWith0E_Prefix";
        public const string CleanFCS_TriggerCount = "CleanFCS_TriggerCount";
        public const string DingShiReportData = "DingShiReportData";
        public const string FCSOrder = "FCSOrder";
        public const string FCSRoom_Mapping_Order = "FCSRoom_Mapping_Order";
        public const string FCSToken = "FCSToken";
        public const string HostFrameNo = "HostFrameNo";
        public const string HostId_HostNumber = "HostId_HostNumber";
        public const string HostInfo_Key_HostNumber = "HostInfo_Key_HostNumber";
        public const string HostModalStatus_BoolFilterPrefix = "HostModalStatus_BoolFilterPrefix";
        public const string HostModalStatus_Prefix = "HostModalStatus_Prefix";
        public const string HostTemp = "HostTemp";
        public const string HotelInfo_Key_Code = "HotelInfo_Key_Code";
        public const string InvokeHttpInterface = "InvokeHttpInterface";
        public const string LieECOKey = "LieECOKey";
        public const string LieECOTask = "LieECOTask";
        public const string LockVoltage = "LockVoltage";
        public const string NengHao = "NengHao";
        public const string PowerSupply = "PowerSupply";
        public const string RoomNumber_HostNumber = "RoomNumber_HostNumber";
        public const string RoomStatus_Prefix = "RoomStatus_Prefix";
        public const string SendDataRepeatKey = "SendDataRepeatKey";
        public const string ServiceInfoOther = "ServiceInfoOther";
        public const string SyncRoomStatus = "SyncRoomStatus";
        public const string SyncTimeIntercept = "SyncTimeIntercept";
        public const string TCLToken = "TCLToken";
        public const string TakeCardOnLine = "TakeCardOnLine";
        public const string TimeIntercept = "TimeIntercept";
        public const string TouChuanKey = "TouChuanKey";
        public const string UPGradeProgressBar = "UPGradeProgressBar";
    }

    /// <summary>
    /// 常量值: the Interface3Log.CommandType of each partner. Values chosen here as the partner names.
    /// </summary>
    public static class ChangLiangValue
    {
        public const string CommandType_FCS = "FCS";
        public const string SkyWorth = "SkyWorth";
        public const string TCL = "TCL";
        public const string TianMao = "TianMao";
        public const string XiaoDu = "XiaoDu";
    }

    /// <summary>
    /// 原子统计: UDP frames received and frames rejected, counted with Interlocked.
    /// </summary>
    public static class YUANZI_TongJi
    {
        public static long TotalReceiveCount = 0;
        public static long TotalErrorPackageReceiveCount = 0;
    }

    /// <summary>
    /// API response codes of a failed token check (success is 200). Numbers chosen here.
    /// </summary>
    public enum EnumInfo
    {
        super_token_timeout = 401,
        super_token_error = 403
    }
}
