/*
 * Contract for sending query bytes to a host addressed by number and MAC.
 */
namespace RCUHost
{
    public interface IT_FTPReceiver
    {
        void Send_QueryData(byte[] data, string hostnumber, string mac);
    }
}
