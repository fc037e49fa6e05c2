/*
 * Packed config-update reply: one Status byte, whose values 0 to 5 are named by the constants, and
 * a CRC. Const fields take no space, so the body is 3 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct UpdateConfigPacketReply
    {
        public const Byte Ready = 0x00;
        public const Byte Completed = 0x01;
        public const Byte Error = 0x02;
        public const Byte BlockNumError = 0X03;
        public const Byte FileTypeError = 0x04;
        public const Byte FileMD5Error = 0x05;

        public Byte Status;
        public ushort CRC;
    }
}
