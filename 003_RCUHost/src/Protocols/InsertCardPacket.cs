/*
 * Packed card-insert report: two bytes, a 32-bit card number and a CRC, 8 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct InsertCardPacket
    {
        public Byte InsertCard;
        public Byte CardType;
        public uint CardNumber;
        public ushort CRC;
    }
}
