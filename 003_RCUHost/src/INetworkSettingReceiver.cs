/*
 * Contract for setting a host's IP, subnet mask, gateway and port, returning a bool.
 */
using System;

namespace RCUHost
{
    public interface INetworkSettingReceiver
    {
        bool SetNetwork(Domain.Host host, string ip, string subnetmask, String gateway,int port);
    }
}
