/*
 * Contract for sending an unlock command to one host.
 */
namespace RCUHost
{
    public interface IUnlockControlReceiver
    {
        void Send(Domain.Host host);
    }
}
