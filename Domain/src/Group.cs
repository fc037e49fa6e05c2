/*
 * Group within a hotel; Parent refers to another Group so that groups can nest, and Sort orders
 * them.
 */
namespace Domain
{
    public class Group
    {
        public virtual int ID { get; set; }
        public virtual int HotelID { get; set; }
        public virtual Group Parent { get; set; }
        public virtual int Sort { get; set; }
    }
}
