/*
 * Entity for one host. It holds the host's number, MAC and IP, and references to its hotel, group,
 * room type, room status and current room card. It also keeps the latest reported device state:
 * versions, network settings, run and expiry times, upgrade progress, and power, lock and door
 * readings. Record entities such as HostModalRecord refer to a host by a plain HostID and copy its
 * RoomNumber instead of holding a reference. Members are virtual, which NHibernate needs in order
 * to proxy the entity.
 */
using System;

namespace Domain
{
    public class Host
    {
        public virtual int ID { get; set; }
        /// <summary>
        /// Program keys its cached host-id and room-number hashes by this value.
        /// </summary>
        public virtual string HostNumber { get; set; }
        public virtual string MAC { get; set; }
        public virtual string RoomNumber { get; set; }
        public virtual string IP { get; set; }
        public virtual SysHotel SysHotel { get; set; }
        public virtual Group Group { get; set; }
        public virtual RoomType RoomType { get; set; }
        public virtual RoomStatus RoomStatus { get; set; }
        public virtual RoomCard RoomCard { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual DateTime Last_Modified_Time { get; set; }
        public virtual bool IsSyncRoomNumber { get; set; }
        public virtual string XiaoDuCUID { get; set; }
        public virtual string TianMaoCUID { get; set; }
        public virtual string HuaWeiCUID { get; set; }
        public virtual string TCLCUID { get; set; }
        public virtual string HiWeiCUID { get; set; }
        public virtual string TCLSkillID { get; set; }
        public virtual string Version { get; set; }
        public virtual string LauncherVersion { get; set; }
        public virtual string ConfigVersion { get; set; }
        public virtual string Model { get; set; }
        public virtual string LanIP { get; set; }
        public virtual int LanPort { get; set; }
        public virtual string ServerIP { get; set; }
        public virtual int ServerPort { get; set; }
        public virtual string SubnetMask { get; set; }
        public virtual string Gateway { get; set; }
        public virtual string DNS { get; set; }
        public virtual DateTime RunTime { get; set; }
        public virtual DateTime ExpireTime { get; set; }
        public virtual DateTime SetExpireTime { get; set; }
        public virtual string Season { get; set; }
        /// <summary>
        /// Nullable, unlike RunTime and ExpireTime, so a host with no recorded upgrade time holds
        /// null rather than DateTime.MinValue.
        /// </summary>
        public virtual DateTime? UpgradeTime { get; set; }
        public virtual int UpgradeStatus { get; set; }
        public virtual int FrameNo { get; set; }
        public virtual bool PowerSupply { get; set; }
        public virtual float LockVoltage { get; set; }
        public virtual int HostTemp { get; set; }
        public virtual int LockStatus { get; set; }
        public virtual bool DoorLockStatus { get; set; }
        public virtual DateTime? DoorLockStatusUpdateTime { get; set; }
        public virtual int SafeStatus { get; set; }
        public virtual string HostSecret { get; set; }
        public virtual string DeviceName { get; set; }
        public virtual string DeviceSecret { get; set; }
        public virtual int AuthorizedHours { get; set; }
        /// <summary>
        /// The disable window is stored as two strings, so its format is up to whoever writes and
        /// reads it.
        /// </summary>
        public virtual string DisableStartTime { get; set; }
        public virtual string DisableEndTime { get; set; }
        public virtual bool IsWelcomeDisableTime { get; set; }
        public virtual string FCS_locationUUID { get; set; }
    }
}
