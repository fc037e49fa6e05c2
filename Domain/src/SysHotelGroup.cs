/*
 * Hotel group; Parent points to another SysHotelGroup so that groups can nest.
 */
namespace Domain
{
    public class SysHotelGroup
    {
        public virtual int ID { get; set; }
        public virtual SysHotelGroup Parent { get; set; }
    }
}
