/*
 * Contract for a time-sync receiver that is started and stopped.
 */
namespace RCUHost
{
    public interface ISyncTimeReceiver
    {
        void Start();

        void Stop();
    }
}
