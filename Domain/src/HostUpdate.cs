/*
 * Upgrade package for a hotel: its download link and MD5 checksum.
 */
namespace Domain
{
    public class HostUpdate
    {
        public virtual int ID { get; set; }
        public virtual int HotelID { get; set; }
        public virtual string Href { get; set; }
        public virtual string Md5 { get; set; }
    }
}
