/*
 * Packed alarm report: SOS, door and card bytes, then a CRC.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AlarmPacket
    {
        public Byte SOS;
        public Byte Door;
        public Byte Card;
        public ushort CRC;
    }
}
