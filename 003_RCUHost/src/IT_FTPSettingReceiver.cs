/*
 * Contract for sending setting bytes to a host addressed by number and MAC.
 */
namespace RCUHost
{
    public interface IT_FTPSettingReceiver
    {
        void Send_Setting_Data(byte[] data, string hostnumber, string mac);
    }
}
