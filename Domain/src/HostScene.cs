/*
 * State of one room-type scene on one host: status, time, and a nullable update time.
 */
using System;

namespace Domain
{
    public class HostScene
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual RoomTypeScene Scene { get; set; }
        public virtual int Status { get; set; }
        public virtual int Time { get; set; }
        public virtual DateTime? UpdateTime { get; set; }
    }
}
