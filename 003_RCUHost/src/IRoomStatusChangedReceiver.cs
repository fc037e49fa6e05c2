/*
 * Contract for sending a new room status to one host.
 */
using Domain;

namespace RCUHost
{
    public interface IRoomStatusChangedReceiver
    {
        void SendRoomStatus(Host host, RoomStatus status);
    }
}
