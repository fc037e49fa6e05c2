/*
 * Packed light status body: eight inline status bytes, then a ushort CRC, 10 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct LightStatusPacket
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public Byte[] Status;
        public ushort CRC;
    }
}
