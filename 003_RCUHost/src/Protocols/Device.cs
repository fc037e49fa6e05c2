/*
 * Holds one device's address, address type, device kind and state values, with Status as a byte
 * and StatusReceiver as a 16-bit value. Every property reads and writes its field directly, with
 * no range checks.
 */
namespace RCUHost.Protocols
{
    public class Device
    {
        private string address;
        private AddressType addresstype;
        private byte status;
        private ushort statusReceiver;
        private byte brightness;
        private Domain.DeviceType type;
        private byte temperature;
        private byte fanSpeed;
        private byte mode;
        private byte valve;
        /// <summary>
        /// The three exec-mode values are plain ints with no range enforced here. A new Device
        /// starts with all of them at 0 and Address null.
        /// </summary>
        private int airExecMode;
        private int floorHotExecMode;
        private int musicExecMode;

        public string Address { get => address; set => address = value; }
        public AddressType AddressType { get => addresstype; set => addresstype = value; }
        public byte Status { get => status; set => status = value; }
        public ushort StatusReceiver { get => statusReceiver; set => statusReceiver = value; }
        public byte Brightness { get => brightness; set => brightness = value; }
        public Domain.DeviceType Type { get => type; set => type = value; }
        public byte Temperature { get => temperature; set => temperature = value; }
        public byte FanSpeed { get => fanSpeed; set => fanSpeed = value; }
        public byte Mode { get => mode; set => mode = value; }
        public byte Valve { get => valve; set => valve = value; }
        public int AirExecMode { get => airExecMode; set => airExecMode = value; }
        public int FloorHotExecMode { get => floorHotExecMode; set => floorHotExecMode = value; }
        public int MusicExecMode { get => musicExecMode; set => musicExecMode = value; }
    }
}
