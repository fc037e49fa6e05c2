/*
 * Contract for sending device control commands to a host, either for one device or for a list of
 * devices; the Send_Repeat overloads also take a string key.
 */
using System.Collections.Generic;
using RCUHost.Protocols;

namespace RCUHost
{
    public interface IDeviceControlReceiver
    {
        void Send(Domain.Host host, RCUHost.Protocols.Device device);
        void Send_Repeat(string Key, Domain.Host host, RCUHost.Protocols.Device device);
        void Send(Domain.Host host, IList<RCUHost.Protocols.Device> devices);
        void Send_Repeat(string Key, Domain.Host host, IList<RCUHost.Protocols.Device> devices);
    }
}
