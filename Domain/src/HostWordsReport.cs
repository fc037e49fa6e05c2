/*
 * Sentence reported for a host and modal address, with a Type and a creation time; HostID and
 * HotelID are plain ints.
 */
using System;

namespace Domain
{
    public class HostWordsReport
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual int HotelID { get; set; }
        public virtual string ModalAddress { get; set; }
        public virtual int Type { get; set; }
        public virtual string Sentence { get; set; }
        public virtual DateTime CreatedDate { get; set; }
    }
}
