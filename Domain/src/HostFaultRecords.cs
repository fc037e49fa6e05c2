/*
 * One logged fault: host, room number, room type and modal as plain values, with the fault Type,
 * its Value and the Date.
 */
using System;

namespace Domain
{
    public class HostFaultRecords
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual string RoomNumber { get; set; }
        public virtual int RoomTypeID { get; set; }
        public virtual int RoomTypeModalID { get; set; }
        public virtual string ModalAddress { get; set; }
        public virtual int Type { get; set; }
        public virtual int Value { get; set; }
        public virtual DateTime Date { get; set; }
    }
}
