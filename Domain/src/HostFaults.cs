/*
 * Current abnormal values of one address on one host, in five slots: status, electric quantity and
 * three numbered ones. Each slot is an int paired with a non-nullable DateTime, which a new
 * instance holds as DateTime.MinValue until it is set.
 */
using System;

namespace Domain
{
    public class HostFaults
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual string Address { get; set; }
        public virtual int AbnormalStatus { get; set; }
        public virtual DateTime StatusDate { get; set; }
        public virtual int AbnormalElectricQty { get; set; }
        public virtual DateTime ElectricQtyDate { get; set; }
        public virtual int Abnormal3 { get; set; }
        public virtual DateTime Abnormal3Date { get; set; }
        public virtual int Abnormal4 { get; set; }
        public virtual DateTime Abnormal4Date { get; set; }
        public virtual int Abnormal5 { get; set; }
        public virtual DateTime Abnormal5Date { get; set; }
    }
}
