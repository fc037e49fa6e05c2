/*
 * User account of a hotel with a deletion flag, and references to its Group, SysRole and
 * SysHotelGroup.
 */
namespace Domain
{
    public class SysUsers
    {
        public virtual int ID { get; set; }
        public virtual string Account { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual int HotelID { get; set; }
        public virtual Group Group { get; set; }
        public virtual SysRole Role { get; set; }
        public virtual SysHotelGroup SysHotelGroup { get; set; }
    }
}
