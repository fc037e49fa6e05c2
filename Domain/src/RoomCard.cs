/*
 * Card registered in a hotel: its number, its RoomCardType, and the user number and name it is
 * issued to.
 */
namespace Domain
{
    public class RoomCard
    {
        public virtual int ID { get; set; }
        public virtual string CardNumber { get; set; }
        public virtual int HotelID { get; set; }
        public virtual RoomCardType RoomCardType { get; set; }
        public virtual string UserNumber { get; set; }
        public virtual string UserName { get; set; }
    }
}
