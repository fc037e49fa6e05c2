/*
 * Name and value pair of a system setting, both strings.
 */
namespace Domain
{
    public class SysSetting
    {
        public virtual int ID { get; set; }
        public virtual string Name { get; set; }
        public virtual string Value { get; set; }
    }
}
