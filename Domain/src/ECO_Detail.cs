/*
 * Entity linking a host ID to a hotel ID through plain integers.
 */
namespace Domain
{
    public class ECO_Detail
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual int HotelID { get; set; }
    }
}
