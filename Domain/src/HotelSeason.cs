/*
 * Season value per month slot, Month1 to Month12, for one hotel. No array is kept, so picking a
 * slot from a month number means mapping that number onto a property name. Season is an int here
 * but a string on Host.
 */
namespace Domain
{
    public class HotelSeason
    {
        public virtual int ID { get; set; }
        public virtual int Month1 { get; set; }
        public virtual int Month2 { get; set; }
        public virtual int Month3 { get; set; }
        public virtual int Month4 { get; set; }
        public virtual int Month5 { get; set; }
        public virtual int Month6 { get; set; }
        public virtual int Month7 { get; set; }
        public virtual int Month8 { get; set; }
        public virtual int Month9 { get; set; }
        public virtual int Month10 { get; set; }
        public virtual int Month11 { get; set; }
        public virtual int Month12 { get; set; }
        public virtual int HotelID { get; set; }
    }
}
