/*
 * One card insertion on a host: card number and RoomCardType, InCardTime, and a nullable
 * OutCardTime, so a record can lack a removal time.
 */
using System;

namespace Domain
{
    public class HostRoomCard
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual string CardNumber { get; set; }
        public virtual RoomCardType CardType { get; set; }
        public virtual DateTime InCardTime { get; set; }
        public virtual DateTime? OutCardTime { get; set; }
    }
}
