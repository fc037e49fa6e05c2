/*
 * Entity holding an ID and a reference to its RoomType.
 */
namespace Domain
{
    public class RoomTypeWXMenus
    {
        public virtual int ID { get; set; }
        public virtual RoomType RoomType { get; set; }
    }
}
