/*
 * Contract for setting a service code to a status on a host.
 */
namespace RCUHost
{
    public interface IServiceReceiver
    {
        void SetService(Domain.Host host, int serviceCode, int status);
    }
}
