/*
 * Packed power-supply reply: one Status byte, where 0x00 is Open and 0x01 is Close, then a CRC.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PowerSupplyPacketReply
    {
        public const Byte Open = 0x00;
        public const Byte Close = 0x01;

        public Byte Status;
        public ushort CRC;
    }
}
