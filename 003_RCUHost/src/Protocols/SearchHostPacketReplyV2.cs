/*
 * Packed host-search reply extension: DNS address, room type code and room number as 16-character
 * strings, room type ID, host ID and CRC. That is 46 bytes with a one-byte character set.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct SearchHostPacketReplyV2
    {
        ///酒店DNS
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] DNS;
        /// 房型代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public String RoomTypeCode;
        /// 房号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public String RoomNumber;
        /// 房型ID
        public int RoomTypeID;
        /// 主机编号
        public int HostID;
        /// 字段效验
        public ushort CRC;
    }
}
