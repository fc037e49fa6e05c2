using System;

namespace Domain
{
    /// <summary>
    /// Service on a host identified by Code, with a Status flag and the time it started.
    /// </summary>
    public class RoomService
    {
        public virtual int ID { get; set; }
        public virtual bool Status { get; set; }
        public virtual DateTime StartTime { get; set; }
        public virtual int HostID { get; set; }
        public virtual string Code { get; set; }
    }
}
