/*
 * Entity that holds only an integer ID and no other data.
 */
namespace Domain
{
    public class SysAuthority
    {
        public virtual int ID { get; set; }
    }
}
