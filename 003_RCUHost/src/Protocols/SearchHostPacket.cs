/*
 * Packed host-search request: 32-bit user code, save flag, four-byte IP, port and CRC, 13 bytes.
 */
using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SearchHostPacket
    {
        public int UserCode;
        public byte IsSave;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] 
        public byte[] IP;

        public ushort Port;
        public ushort CRC;
    }
}
