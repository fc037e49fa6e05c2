/*
 * Target state of one modal within one scene: status, brightness, temperature, fan speed, mode and
 * valve, matching most of the fields HostModal keeps per host.
 */
namespace Domain
{
    public class RoomTypeSceneModal
    {
        public virtual int ID { get; set; }
        public virtual RoomTypeScene Scene { get; set; }
        public virtual RoomTypeModal Modal { get; set; }
        public virtual int Status { get; set; }
        public virtual int Brightness { get; set; }
        public virtual int CurrentTemp { get; set; }
        public virtual int FanSpeed { get; set; }
        public virtual int Mode { get; set; }
        public virtual int Valve { get; set; }
    }
}
