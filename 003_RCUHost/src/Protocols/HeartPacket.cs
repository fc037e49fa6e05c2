/*
 * Packed heartbeat body: a six-byte MAC followed by a ushort CRC, 8 bytes.
 */
using System.Runtime.InteropServices;
using Domain;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct HeartPacket
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
        public byte[] MAC;
        public ushort CRC;
    }
}
