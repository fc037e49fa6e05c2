/*
 * Contract for sending a device secret command to a host.
 */
namespace RCUHost
{
    public interface IDeviceSecretReceiver
    {
        void Send(Domain.Host host);
    }
}
