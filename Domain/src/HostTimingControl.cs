/*
 * Timing entry holding whether it has executed and its execution time.
 */
using System;

namespace Domain
{
    public class HostTimingControl
    {
        public virtual int ID { get; set; }
        public virtual bool ExecStatus { get; set; }
        public virtual DateTime ExecTime { get; set; }
    }
}
