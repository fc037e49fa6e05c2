/*
 * Packed host-search reply: user code, four-byte subnet mask and gateway, port, six-byte MAC, a
 * 20-character version string and three config-version bytes. With a one-byte character set, that
 * is 43 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct SearchHostPacketReply
    {
        public UInt32 UserCode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] SubnetMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] Gateway;
        public ushort Port;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] MAC;
        /// <summary>
        /// ByValTStr fixes the field at 20 characters, and the marshaler keeps one of them for the
        /// terminator, so at most 19 are carried.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string Version;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Byte[] ConfigVersion;


    }
}
