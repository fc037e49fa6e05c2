/*
 * Entity that holds only an integer ID and no other data.
 */
namespace Domain
{
    public class dev_MonitorLog
    {
        public virtual int ID { get; set; }
    }
}
