/*
 * Contract of the host server: start and close it, send raw bytes to an endpoint or to an IP and
 * port, optionally also pushing onto the command queue, add or remove receivers, and start the
 * air-condition task.
 */
using System.Net;

namespace RCUHost
{
    public interface IHostServer
    {
        void Start();
        void Send(byte[] data, IPEndPoint endPoint);
        void Send(byte[] data, string ip, int port);
        void SendAndPushCommandQueue(byte[] data, IPEndPoint endPoint);
        void SendAndPushCommandQueue(byte[] data, string ip, int port);
        void Close();

        void AddReceiver(IReceiver receiver);
        void RemoveReceiver(IReceiver receiver);

        void Start_AirConditionMisson();

    }
}
