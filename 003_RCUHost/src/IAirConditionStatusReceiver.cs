namespace RCUHost
{
    public interface IAirConditionStatusReceiver
    {
        /// <summary>
        /// 设置空调属性，如能否开关等
        /// </summary>
        /// <param name="host"></param>
        /// <param name="airNo"></param>
        /// <param name="property">属性</param>
        /// <param name="status">状态，0为不可以，1为可以</param>
        /// <param name="seasonData">[设置冬夏季] data[1]:0X00=夏季，0X01=冬季 data[2]:0X00=面板方式，0X01=DIP方式 data[3-18]:保留</param>
        void SetAirProperty(Domain.Host host, int airNo, Domain.AirProperty property, int status, byte[] seasonData = null);
        /// <summary>
        /// 设置补偿温度
        /// </summary>
        /// <param name="host"></param>
        /// <param name="airNo"></param>
        /// <param name="compensatoryTemp"></param>
        void SetCompensatoryTemp(Domain.Host host, int airNo, float compensatoryTemp);
        /// <summary>
        /// 设置锁定温度
        /// </summary>
        /// <param name="host"></param>
        /// <param name="airNo"></param>
        /// <param name="isLock"></param>
        /// <param name="lockTemp"></param>
        void SetLockTemp(Domain.Host host, int airNo, bool isLock, int lockTemp);

        /// <summary>
        /// Parameter names match the sleep fields of AirConditionSettingPacket, where each time
        /// takes two bytes.
        /// </summary>
        void SetSleepMode(Domain.Host host, int airNo, bool sleepFlag, int sleepDevition, string sleepStartTime, string sleepEndTime);

        /// <summary>
        /// Up to three timer periods, each given as a start and end string.
        /// </summary>
        void SetTimeSetting(Domain.Host host, int airNo, bool timeFlag, string startTime1, string endTime1, string startTime2, string endTime2, string startTime3, string endTime3);

        /// <summary>
        /// Takes the stored HostAir record rather than individual values.
        /// </summary>
        void SendAirConditionSetting(Domain.HostAir hostAir, Domain.Host host);
    }
}
