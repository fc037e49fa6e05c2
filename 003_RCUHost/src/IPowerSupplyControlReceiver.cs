/*
 * Contract for sending a power supply control command to a host.
 */
namespace RCUHost
{
    public interface IPowerSupplyControlReceiver
    {
        void SendCtrl(Domain.Host host, Domain.PowerSupplyCtrl ctrl);
    }
}
