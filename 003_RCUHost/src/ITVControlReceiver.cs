/*
 * Contract for sending a TV remote key press to a host.
 */
namespace RCUHost
{
    public interface ITVControlReceiver
    {
        void SendKey(Domain.Host host, Domain.TvKey key);
    }
}
