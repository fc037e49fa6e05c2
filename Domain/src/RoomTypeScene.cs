/*
 * Scene of a room type, with its SceneType and a GroupAddress string.
 */
namespace Domain
{
    public class RoomTypeScene
    {
        public virtual int ID { get; set; }
        public virtual RoomType RoomType { get; set; }
        public virtual SceneType Type { get; set; }
        public virtual string GroupAddress { get; set; }
    }
}
