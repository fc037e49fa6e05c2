/*
 * Device slot defined for a room type: ModalAddress, name, DeviceType and ModalType, Sort order,
 * and display and alarm flags. HostModal, HostAir and RoomTypeSceneModal refer to it rather than
 * copy its fields.
 */
namespace Domain
{
    public class RoomTypeModal
    {
        public virtual int ID { get; set; }
        public virtual RoomType RoomType { get; set; }
        public virtual string ModalAddress { get; set; }
        public virtual string Name { get; set; }
        public virtual DeviceType Type { get; set; }
        public virtual bool ActiveIndicator { get; set; }
        public virtual int Sort { get; set; }
        public virtual bool OfflineDisplay { get; set; }
        public virtual bool LowPowerDisplay { get; set; }
        public virtual bool Abnormal { get; set; }
        public virtual bool IsUploadBaoJing { get; set; }
        public virtual ModalType ModalType { get; set; }
    }
}
