/*
 * Contract for sending a music key press to a host.
 */
namespace RCUHost
{
    public interface IMusicControlReceiver
    {
        void SendKey(Domain.Host host, Domain.MusicKey key);
    }
}
