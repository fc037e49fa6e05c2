/*
 * Timer task for a host and room: MissonKey names the task and IsCancel is an int flag. Every time
 * and date is a string, so parsing them is left to the code that reads them.
 */
namespace Domain
{
    public class KongTiaoTimer
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual int HotelID { get; set; }
        public virtual string HotelCode { get; set; }
        public virtual string RoomNo { get; set; }
        public virtual string MissonKey { get; set; }
        public virtual int IsCancel { get; set; }
        public virtual string CreateTime { get; set; }
        public virtual string StartTime { get; set; }
        public virtual string EndTime { get; set; }
        public virtual string CreateDate { get; set; }
    }
}
