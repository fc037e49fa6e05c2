/*
 * Entity with string start and end times, a delay, and absolute and relative values, each gated by
 * its own Enable flag.
 */
namespace Domain
{
    public class LieECO
    {
        public virtual int ID { get; set; }
        public virtual string StartTime { get; set; }
        public virtual string EndTime { get; set; }
        public virtual int DelayTime { get; set; }
        public virtual bool AbsEnable { get; set; }
        public virtual int AbsValue { get; set; }
        public virtual bool RelativeEnable { get; set; }
        public virtual int RelativeValue { get; set; }
    }
}
