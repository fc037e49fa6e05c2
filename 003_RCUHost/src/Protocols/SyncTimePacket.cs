/*
 * Packed time-sync body: a two-byte year, eight single bytes from month through EndDayTime, and a
 * CRC, 12 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct SyncTimePacket{
        public ushort Year;
        public Byte Month;
        public Byte Day;
        public Byte Week;
        public Byte Hour;
        public Byte Minute;
        public Byte Second;
        public Byte StartDayTime;
        public Byte EndDayTime;
        public ushort CRC;
    }
}
