/*
 * Named room status, referenced from Host through its RoomStatus property.
 */
namespace Domain
{
    public class RoomStatus
    {
        public virtual int ID { get; set; }
        public virtual string Name { get; set; }
    }
}
