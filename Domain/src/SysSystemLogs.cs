/*
 * Log entry: account, IP, action, detail and result strings, with the time, hotel ID and authority
 * ID as plain values.
 */
using System;

namespace Domain
{
    public class SysSystemLogs
    {
        public virtual int ID { get; set; }
        public virtual int AuthorityID { get; set; }
        public virtual string Action { get; set; }
        public virtual string Detail { get; set; }
        public virtual string Result { get; set; }
        public virtual string Account { get; set; }
        public virtual string IP { get; set; }
        public virtual DateTime Time { get; set; }
        public virtual int HotelID { get; set; }
    }
}
