/*
 * Holds one air conditioner's state for a room: actual and set temperature, mode, fan speed and
 * valve, with AirStatus starting at 2.
 */
namespace CommonEntity
{
    public class AirCondition
    {
        public int AirID = 0;
        public int AirStatus = 2;
        public string ModalAddress = "";
        //房间实际温度
        public int RoomTemp = 0;
        public int SettingTemp = 0;
        //房间模式
        public int Mode = 0;
        //风扇速度
        public int FanSpeed = 0;
        public int Valve = 0;
        public string ValveName;
    }
}
