/*
 * Non-virtual summary of one room. It holds host id, number, status, IP and MAC, plus room number
 * and status. It also holds door lock, group id and sort, power and lock readings, and counts of
 * offline and low-power peripherals.
 */
namespace Domain
{
    public class Room
    {
        public int HostID { get; set; }
        public string HostNumber { get; set; }
        public bool HostStatus { get; set; }
        public string IP { get; set; }
        public string RoomNumber { get; set; }
        public string RoomStatus { get; set; }
        public int RoomStatusID { get; set; }
        public bool DoorLock { get; set; }
        public string Identity { get; set; }
        public int GroupID { get; set; }
        public int GroupSort { get; set; }
        public string MAC { get; set; }
        public bool PowerSupply { get; set; }
        public int LockStatus { get; set; }
        public float LockVoltage { get; set; }
        public int PeripheralOfflineCount { get; set; }
        public int PeripheralLowPowerCount { get; set; }
    }
}
