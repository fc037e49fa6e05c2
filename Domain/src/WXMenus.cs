/*
 * Entity that holds only an integer ID and no other data.
 */
namespace Domain
{
    public class WXMenus
    {
        public virtual int ID { get; set; }
    }
}
