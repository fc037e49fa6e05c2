/*
 * Timed record of one modal's Status on a host, with the room and modal copied as plain values;
 * EndTime is nullable, so a record can exist without an end.
 */
using System;

namespace Domain
{
    public class HostModalRecord
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual string RoomNumber { get; set; }
        public virtual int RoomTypeID { get; set; }
        public virtual int RoomTypeModalID { get; set; }
        public virtual string ModalAddress { get; set; }
        public virtual DateTime StartTime { get; set; }
        public virtual DateTime? EndTime { get; set; }
        public virtual int Status { get; set; }
    }
}
