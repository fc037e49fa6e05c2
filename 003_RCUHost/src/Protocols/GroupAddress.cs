/*
 * Turns dotted group text into frame bytes by splitting on dots and parsing each part.
 */
using System.Linq;

namespace RCUHost.Protocols
{
    /// <summary>
    /// A device group, written "a.b.c": 3 bytes.
    /// </summary>
    public class GroupAddress
    {
        private byte[] bytes;

        public static GroupAddress Parse(string address)
        {
            // "1.2.3" gives bytes 1, 2, 3; a non-numeric part or one above 255 makes byte.Parse
            // throw.
            return new GroupAddress { bytes = address.Split('.').Select(byte.Parse).ToArray() };
        }

        public byte[] GetBytes()
        {
            return bytes;
        }
    }
}
