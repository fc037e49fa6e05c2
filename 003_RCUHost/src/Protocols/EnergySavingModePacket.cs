/*
 * Byte layouts for an energy-saving mode packet. Five single-byte settings come first, then two
 * ushort delays, then four inline FengJiStatus records and a CRC. FengJiStatus holds only bytes,
 * so each record is 8 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    public struct FengJiStatus
    {
        public Byte OnOff;
        public Byte Type;
        public Byte Speed;
        public Byte SummerTemp;
        public Byte WinterTemp;
        public Byte TimingControl;
        public Byte Timer;
        public Byte AllowElectric;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EnergySavingModePacket
    {
        public Byte CorrectedTemp;
        public Byte FanRunStatus;
        public Byte ExhaustFanStatus;
        public Byte ExhaustFanTime;
        public Byte InfraredDelayPO;
        public ushort DoorDelayPO;
        public ushort PullCardDelayPO;

        /// <summary>
        /// SizeConst 4 inlines the records as 32 bytes directly after PullCardDelayPO.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
        public FengJiStatus[] FengJiStatus;//4个风机的状态

        public ushort CRC;
    }
}
