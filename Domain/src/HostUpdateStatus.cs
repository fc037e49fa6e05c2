/*
 * Progress of one HostUpdate on one Host: Status holds HostUpdateStatusType values as an int, plus
 * publish and last-update times.
 */
using System;

namespace Domain
{
    public class HostUpdateStatus
    {
        public virtual int ID { get; set; }
        public virtual Host Host { get; set; }
        public virtual HostUpdate HostUpdate { get; set; }
        public virtual int Status { get; set; }
        public virtual DateTime PublishTime { get; set; }
        public virtual DateTime UpdatedTime { get; set; }
    }
}
