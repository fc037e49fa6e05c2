/*
 * Flattened snapshot of one host. It holds the hotel id, code and name, IP type, network settings,
 * versions, MAC, and room number and remark. It also holds the room type and status both as an id
 * and as text, plus the season, lock status, run and expiry times, core, model and an update time.
 * Unlike Host it holds no references, so loading it loads nothing else.
 */
using System;

namespace Domain
{
    public class HostRCU
    {
        public virtual int ID { get; set; }
        public virtual int HostID { get; set; }
        public virtual int HotelID { get; set; }
        public virtual string HotelCode { get; set; }
        public virtual string HotelName { get; set; }
        public virtual int IPType { get; set; }
        public virtual string TypeNumber { get; set; }
        public virtual string LanIP { get; set; }
        public virtual int LanPort { get; set; }
        public virtual string ServerIP { get; set; }
        public virtual string SubnetMask { get; set; }
        public virtual string Gateway { get; set; }
        public virtual string DNS { get; set; }
        public virtual string Version { get; set; }
        public virtual DateTime RunTime { get; set; }
        public virtual string LauncherVersion { get; set; }
        public virtual string MAC { get; set; }
        public virtual int RoomTypeID { get; set; }
        public virtual string ConfigVersion { get; set; }
        /// <summary>
        /// RoomStatusID and RoomStatus, like RoomTypeID and RoomType, are separate columns; nothing
        /// here keeps the id and the text in step, so a writer must set both.
        /// </summary>
        public virtual int RoomStatusID { get; set; }
        public virtual string RoomStatus { get; set; }
        public virtual string Season { get; set; }
        public virtual int LockStatus { get; set; }
        public virtual DateTime ExpireTime { get; set; }
        public virtual DateTime SetExpireTime { get; set; }
        public virtual string RoomNumber { get; set; }
        public virtual string RoomType { get; set; }
        public virtual string RoomRemark { get; set; }
        public virtual string Core { get; set; }
        public virtual string Model { get; set; }
        public virtual string RoomTypeRemark { get; set; }
        public virtual DateTime UpdateTime { get; set; }
    }
}
