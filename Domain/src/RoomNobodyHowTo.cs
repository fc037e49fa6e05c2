/*
 * Entity that holds only an integer ID and no other data.
 */
namespace Domain
{
    public class RoomNobodyHowTo
    {
        public virtual int ID { get; set; }
    }
}
