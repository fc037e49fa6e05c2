/*
 * Hotel entity. It holds the code and name, a protocol-version flag, day start and end as ints,
 * device-status and fault push URLs, and welcome and goodbye speeches. It also holds TV control
 * settings, FCS login and identifier strings, an associated account, a domain URL and its
 * SysHotelGroup. Host reaches its hotel through Host.SysHotel.
 */
namespace Domain
{
    public class SysHotel
    {
        public virtual int ID { get; set; }
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual bool IsNewVersionProtocol { get; set; }
        /// <summary>
        /// Day bounds are plain ints with no unit stated here.
        /// </summary>
        public virtual int StartDayTime { get; set; }
        public virtual int EndDayTime { get; set; }
        public virtual string DeviceStatusPushURL { get; set; }
        public virtual string FaultPushURL { get; set; }
        public virtual string WelcomeSpeech { get; set; }
        public virtual string GoodbyeSpeech { get; set; }
        public virtual string FCS_PropertyID { get; set; }
        /// <summary>
        /// Each FCS_ value is held as a free string; nothing here checks its form.
        /// </summary>
        public virtual string FCS_RCU_Device_Offline { get; set; }
        public virtual string TVControlToken { get; set; }
        public virtual string TVControlUrl { get; set; }
        public virtual string SkyworthTVauthCode { get; set; }
        public virtual bool IsUseSkyworthTV { get; set; }
        public virtual bool IsUseTCLTV { get; set; }
        public virtual bool IsPowerOffResetXiaoDu { get; set; }
        public virtual string FCSLoginUrl { get; set; }
        public virtual string FCSLoginUserName { get; set; }
        public virtual string FCSLoginPassWord { get; set; }
        public virtual string FCS_Carbon_UUID { get; set; }
        public virtual string FCS_SOS_UUID { get; set; }
        public virtual string FCS_Clean_UUID { get; set; }
        public virtual string FCS_TouSu_UUID { get; set; }
        public virtual string FCS_MenCi_Open { get; set; }
        public virtual string FCS_MenCi_Close { get; set; }
        public virtual string FCS_RCU_Online { get; set; }
        public virtual string FCS_RCU_Offline { get; set; }
        public virtual string AssociatedAccount { get; set; }
        public virtual string DomainUrl { get; set; }
        /// <summary>
        /// SysUsers references the same SysHotelGroup type, so users and hotels can point at one
        /// group.
        /// </summary>
        public virtual SysHotelGroup SysHotelGroup { get; set; }
    }
}
