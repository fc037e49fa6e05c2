/*
 * Per-hotel air control rule for one Season: delay, status, mode, fan speed and set temperature,
 * with a Type and an IsEnable switch.
 */
namespace Domain
{
    public class HotelAirControl
    {
        public virtual int ID { get; set; }
        public virtual int Season { get; set; }
        public virtual int DelayTime { get; set; }
        public virtual int Status { get; set; }
        public virtual int Mode { get; set; }
        public virtual int FanSpeed { get; set; }
        public virtual int SettingTemp { get; set; }
        public virtual int HotelID { get; set; }
        public virtual int Type { get; set; }
        public virtual bool IsEnable { get; set; }
    }
}
