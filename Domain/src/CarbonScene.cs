/*
 * Per-host row of TriggerSource and Status strings with a CreateTime, in virtual properties.
 */
using System;

namespace Domain
{
    public class CarbonScene
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual string TriggerSource { get; set; }
        public virtual string Status { get; set; }
        public virtual DateTime CreateTime { get; set; }
    }
}
