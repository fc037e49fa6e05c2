using System;

namespace Domain
{
    public class HostModal
    {
        public virtual int HostID { get; set; }
        public virtual RoomTypeModal Modal { get; set; }
        public virtual int Status { get; set; }
        public virtual int Brightness { get; set; }
        public virtual int CurrentTemp { get; set; }
        public virtual int SettingTemp { get; set; }
        public virtual int FanSpeed { get; set; }
        public virtual int Mode { get; set; }
        public virtual int Valve { get; set; }
        public virtual DateTime? UpdateTime { get; set; }

        // The mapping keys a row by host and modal (composite-id), so that an instance rebuilt from
        // the cache updates its row. NHibernate needs such a key compared by value.
        public override bool Equals(object obj)
        {
            var other = obj as HostModal;
            return other != null && other.HostID == HostID && other.Modal?.ID == Modal?.ID;
        }

        public override int GetHashCode()
        {
            return HostID ^ (Modal == null ? 0 : Modal.ID);
        }
    }
}
