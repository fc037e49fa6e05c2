/*
 * Entity that holds only an integer ID and no other data.
 */
namespace Domain
{
    public class RoomNobodyHowToLog
    {
        public virtual int ID { get; set; }
    }
}
