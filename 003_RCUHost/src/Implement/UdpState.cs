/*
 * Carries the UdpClient that a receive began on, so the completion callback can reach it again.
 */
using System.Net.Sockets;

namespace RCUHost.Implement
{
    /// <summary>
    /// State object of UdpClient.BeginReceive.
    /// </summary>
    public class UdpState
    {
        public UdpState(UdpClient udpClient)
        {
            UdpClient = udpClient;
        }

        public UdpClient UdpClient { get; private set; }
    }
}
