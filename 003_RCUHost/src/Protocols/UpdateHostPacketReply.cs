/*
 * Packed upgrade reply read by UpdateHostCompletedReceiver.Process: a Status byte, a 20-character
 * version, a file-type byte and a CRC. The constants name status values 0 to 5, and Process treats
 * anything but 0 and 1 as failure.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]  
    public struct UpdateHostPacketReply
    {
        public const Byte Ready = 0x00;
        public const Byte Completed = 0x01;
        public const Byte Error = 0x02;
        public const Byte BlockNumError = 0X03;
        public const Byte FileTypeError = 0x04;
        public const Byte FileMD5Error = 0x05;

        public Byte Status;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]  
        public string Version;

        public Byte FileType;
        public ushort CRC;
    }

   
}
