/*
 * Hotel alarm setting; CreateServiceRecord copies its Code into the record it starts.
 */
namespace Domain
{
    public class AlarmSetting
    {
        public virtual int ID { get; set; }
        public virtual string Code { get; set; }
        public virtual string Value { get; set; }
        public virtual int HotelID { get; set; }
        public virtual char Type { get; set; }
    }
}
