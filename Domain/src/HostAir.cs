/*
 * Climate settings of the one RoomTypeModal that Modal references. They cover on/off, set and
 * compensating temperatures, fan speed and mode, and lock, keep, initial, high and low
 * temperatures. They also cover cold-hot switching, deviations, welcome time, room-status and
 * door-contact links, fan flags, and the sleep and timed windows. Members are virtual so that
 * NHibernate can proxy the entity.
 */
namespace Domain
{
    public class HostAir
    {
        public virtual int ID { get; set; }
        public virtual RoomTypeModal Modal { get; set; }
        public virtual bool OnOff { get; set; }
        public virtual int SettingTemp { get; set; }
        /// <summary>
        /// The only fractional temperature here; every other temperature is an int.
        /// </summary>
        public virtual float CompensatoryTemp { get; set; }
        public virtual int Speed { get; set; }
        public virtual int Mode { get; set; }
        public virtual bool IsLockTemp { get; set; }
        public virtual int LockTemp { get; set; }
        public virtual int KeepTemp { get; set; }
        public virtual int InitTemp { get; set; }
        public virtual int HightTemp { get; set; }
        public virtual int LowerTemp { get; set; }
        public virtual int ColdHotSwitchDelayTime { get; set; }
        public virtual int ColdHotMode { get; set; }
        public virtual int DeadTemp { get; set; }
        public virtual int HotDevition { get; set; }
        public virtual int ColdDevition { get; set; }
        public virtual int WelcomeTime { get; set; }
        public virtual bool RelateRoomStatus { get; set; }
        public virtual bool RelateDoorContact { get; set; }
        public virtual bool FanStop { get; set; }
        public virtual bool DisableFanHighSpeed { get; set; }
        public virtual bool SleepFlag { get; set; }
        /// <summary>
        /// The sleep window is a pair of strings, with SleepFlag and SleepDevition alongside; no
        /// format is enforced here.
        /// </summary>
        public virtual string SleepStartTime { get; set; }
        public virtual string SleepEndTime { get; set; }
        public virtual int SleepDevition { get; set; }
        public virtual bool TimeFlag { get; set; }
        /// <summary>
        /// Three numbered start and end pairs, all strings; a fourth window would need two new
        /// properties.
        /// </summary>
        public virtual string TimeStartTime1 { get; set; }
        public virtual string TimeEndTime1 { get; set; }
        public virtual string TimeStartTime2 { get; set; }
        public virtual string TimeEndTime2 { get; set; }
        public virtual string TimeStartTime3 { get; set; }
        public virtual string TimeEndTime3 { get; set; }
    }
}
