/*
 * Packed room-status change body: one status byte and a ushort CRC.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RoomStatusChangedPacket
    {
        public Byte Status;
        public ushort CRC;
    }
}
