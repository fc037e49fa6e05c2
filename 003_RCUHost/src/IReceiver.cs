/*
 * Base contract of all receivers: each exposes the one CommandType it reports.
 */
using RCUHost.Protocols;

namespace RCUHost
{
    public interface IReceiver
    {
        CommandType CommandType { get; }

    }
}
