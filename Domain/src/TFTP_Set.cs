/*
 * TFTP trigger setting for a host and room: an IsTrigger flag, LastTime, target port and domain;
 * CreateTime is a string rather than a DateTime.
 */
namespace Domain
{
    public class TFTP_Set
    {
        public virtual int ID { get; set; }
        public virtual string HotelCode { get; set; }
        public virtual int HotelID { get; set; }
        public virtual int HostID { get; set; }
        public virtual string RoomNumber { get; set; }
        public virtual bool IsTrigger { get; set; }
        public virtual int LastTime { get; set; }
        public virtual int TargetPort { get; set; }
        public virtual string TargetDomain { get; set; }
        public virtual string CreateTime { get; set; }
    }
}
