/*
 * Packed air-conditioner status report: eight one-byte fields, then a ushort CRC, 10 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AirConditionStatusPacket
    {
        public Byte AirConditionID;
        public Byte Running;
        public Byte CurrentTemp;
        public Byte SettingTemp;
        public Byte Speed;
        public Byte Season;
        public Byte ColdValve;
        public Byte ThermalValve;
        public ushort CRC;
    }
}
