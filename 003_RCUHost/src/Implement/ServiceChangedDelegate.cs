/*
 * Callback carrying a host IP and its new ServiceStatus.
 */
using Domain;

namespace RCUHost.Implement
{
    internal delegate void ServiceChangedDelegate(string hostIP, ServiceStatus serviceStatus);
}
