/*
 * Packed authorization reply: an inline four-element Time array followed by a ushort CRC.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AuthorizationReply
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4)]
        public Byte[] Time;
        public ushort CRC;
    }
}
