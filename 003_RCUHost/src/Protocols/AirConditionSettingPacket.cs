/*
 * Fixed byte layout of one air-conditioner settings record. Pack 1 removes padding, so field order
 * is wire order. There are 23 single-byte settings, then two-byte sleep start and end, sleep
 * deviation, a timer flag, three two-byte timer start and end pairs, and a ushort CRC, for 43
 * bytes in all.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AirConditionSettingPacket
    {
        public Byte AirNo;
        public Byte OnOff;
        public Byte SettingTemp;
        public Byte CompensatoryTemp;
        public Byte Speed;
        public Byte Mode;
        public Byte IsLockTemp;
        public Byte LockTemp;
        public Byte KeepTemp;
        public Byte InitTemp;
        public Byte HighTemp;
        public Byte LowerTemp;
        public Byte ColdHotSwitchDelayTime;
        public Byte ColdHotMode;
        public Byte DeadTemp;
        public Byte HotDevition;
        public Byte ColdDevition;
        public Byte WelcomeTime;
        public Byte RelateRoomStatus;
        public Byte RelateDoorContact;
        public Byte FanStop;
        public Byte DisableFanHighSpeed;
        public Byte SleepFlag;
        /// <summary>
        /// SizeConst 2 marshals each of these arrays inline as exactly two bytes in the frame.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] SleepStartTime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] SleepEndTime;
        public Byte SleepDevition;
        public Byte TimeFlag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] TimeStartTime1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] TimeEndTime1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] TimeStartTime2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] TimeEndTime2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] TimeStartTime3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] TimeEndTime3;
        /// <summary>
        /// The CRC sits at offset 41, unaligned, which Pack 1 allows.
        /// </summary>
        public ushort CRC;
    }
}
