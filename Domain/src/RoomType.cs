/*
 * Named room type per hotel, carrying an IsDeleted flag and a last-modified time as Host does.
 */
using System;

namespace Domain
{
    public class RoomType
    {
        public virtual int ID { get; set; }
        public virtual string Name { get; set; }
        public virtual int HotelID { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual DateTime Last_Modified_Time { get; set; }
    }
}
