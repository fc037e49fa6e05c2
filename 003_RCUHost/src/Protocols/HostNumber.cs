using System.Runtime.InteropServices;

namespace RCUHost.Protocols
{
    /// <summary>
    /// The 4-byte host number of a frame (bytes 11-14). Chosen formats (DESIGN.md), matching
    /// Host.HostNumber and SysHotel.Code in db/schema.sql: NBuild and NFloor hold the hotel code
    /// (low byte first); the text is the four bytes as 3 digits each, e.g. hotel 1001, room byte 3,
    /// unit 1 is "233003003001".
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HostNumber
    {
        public byte NBuild;
        public byte NFloor;
        public byte NRoom;
        public byte NUnit;

        public long ToHotelCode()
        {
            return NBuild + NFloor * 256;
        }

        public override string ToString()
        {
            return NBuild.ToString("000") + NFloor.ToString("000") + NRoom.ToString("000") + NUnit.ToString("000");
        }
    }
}
