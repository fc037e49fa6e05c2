/*
 * Builds an unlock command frame and sends it to one host. Send always asks for status 1 and
 * passes the frame to the base class's SendAndPushCommandQueue, addressed by host number and MAC.
 * CreateDataPacket writes the body first and the system header last, so that the header can be
 * given the body length.
 */
using System.Linq;
using System.IO;
using RCUHost.Protocols;
using Common;
using Domain;

namespace RCUHost.Implement
{
    public class UnlockControlReceiver : GenericReceiverBase, IUnlockControlReceiver
    {
        #region IUnlockControlReceiver 成员

        public void Send(Host host)
        {
            var data = this.CreateDataPacket(1);
            this.SendAndPushCommandQueue(data, host.HostNumber, host.MAC);
        }

        private byte[] CreateDataPacket(int status)
        {
            using (var stream = new MemoryStream())
            {
                int length = StructConverter.SizeOf(typeof(SystemHeader));
                // Seeking past the end of the empty stream leaves a gap the size of the header;
                // the next write zero-fills it, and the header later overwrites it.
                stream.Seek(length, SeekOrigin.Begin);
                stream.WriteByte((byte)status);
                stream.Write(new byte[2], 0, 2);

                // The count passed is the number of bytes after the header: 1 status byte plus 2
                // zero bytes, which gives 3.
                var header = this.CreateSystemHeader((int)(stream.Length - length));
                var data = StructConverter.StructToBytes(header);

                stream.Seek(0, SeekOrigin.Begin);
                stream.Write(data, 0, data.Length);

                return stream.ToArray();
            }
        }

        #endregion

        public override CommandType CommandType
        {
            get
            {
                return CommandType.UnlockControl;
            }
        }
    }
}
