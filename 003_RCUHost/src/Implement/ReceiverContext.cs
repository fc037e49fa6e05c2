using System.Net;
using RCUHost.Protocols;

namespace RCUHost.Implement
{
    /// <summary>
    /// One received frame: its bytes, its sender and its decoded header.
    /// </summary>
    public class ReceiverContext
    {
        public ReceiverContext(byte[] data, IPEndPoint remoteEndPoint, long customer)
        {
            Data = data;
            RemoteEndPoint = remoteEndPoint;
        }

        public byte[] Data { get; private set; }
        public IPEndPoint RemoteEndPoint { get; private set; }
        public SystemHeader? SystemHeader { get; set; }
        public string MessageID { get; set; }
        public bool IsMonitor { get; set; }
    }
}
