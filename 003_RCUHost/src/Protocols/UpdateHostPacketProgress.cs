/*
 * Packed upgrade progress record: file type, total block count, current block number, name length,
 * a two-character version field and a CRC. The status constants take no space in the frame.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]  
    public struct UpdateHostPacketProgress
    {
        public const Byte Ready = 0x00;
        public const Byte Completed = 0x01;
        public const Byte Error = 0x02;
        public const Byte BlockNumError = 0X03;
        public const Byte FileTypeError = 0x04;
        public const Byte FileMD5Error = 0x05;

        public Byte fileType;
        //发送数据总目数量;
        public ushort fileBlockCount;
        //当前迭代数量;
        public ushort fileCurrentNumber; 
        public Byte fileNameLen;
        /// <summary>
        /// With SizeConst 2, the marshaler keeps the second character for the terminator, leaving
        /// room for one character of text.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string Version;
        public ushort CRC;


    }
}
