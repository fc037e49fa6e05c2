// Stand-in for the SimpleUdp package (not served): a UDP endpoint bound to ip:port over UdpClient.
using System.Net;
using System.Net.Sockets;

namespace SimpleUdp
{
    public class UdpEndpoint
    {
        private readonly UdpClient _Client;

        public UdpEndpoint(string ip, int port)
        {
            _Client = new UdpClient(new IPEndPoint(IPAddress.Parse(ip), port));
        }
    }
}
