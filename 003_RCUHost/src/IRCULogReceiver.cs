/*
 * An interface with no members, so it requires nothing of implementers.
 */
namespace RCUHost
{
    public interface IRCULogReceiver
    {
    }
}
