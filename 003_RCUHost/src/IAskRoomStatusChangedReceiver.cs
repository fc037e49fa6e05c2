/*
 * Contract for sending a room status to a host, given by number, MAC and frame number.
 */
using Domain;

namespace RCUHost
{
    public interface IAskRoomStatusChangedReceiver
    {
        void SendRoomStatusSelf(string HostNumber, string Mac, RoomStatus status, byte[] FrameNo);
    }
}
