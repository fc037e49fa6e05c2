/*
 * Contract for sending registration data, addressed by Host or by number and MAC.
 */
using System;

namespace RCUHost
{
    public interface IHostRegisterReceiver
    {
        void Send(Domain.Host host);
        void Send(String hostnumber, String mac);
    }
}
