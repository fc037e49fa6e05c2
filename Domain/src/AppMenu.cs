/*
 * A menu entry's ID, Type and owning HotelID, with virtual members.
 */
namespace Domain
{
    public class AppMenu
    {
        public virtual int ID { get; set; }
        public virtual int Type { get; set; }
        public virtual int HotelID { get; set; }
    }
}
