/*
 * Named kind of room card, referenced by RoomCard and HostRoomCard.
 */
namespace Domain
{
    public class RoomCardType
    {
        public virtual int ID { get; set; }
        public virtual string Name { get; set; }
    }
}
