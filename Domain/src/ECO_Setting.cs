/*
 * Entity that holds only an integer ID and no other data.
 */
namespace Domain
{
    public class ECO_Setting
    {
        public virtual int ID { get; set; }
    }
}
