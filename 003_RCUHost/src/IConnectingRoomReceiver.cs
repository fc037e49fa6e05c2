/*
 * Contract for connecting, or cancelling the connection of, a list of rooms.
 */
using System.Collections.Generic;

namespace RCUHost
{
    public interface IConnectingRoomReceiver
    {
        void ConnectRoom(IList<Domain.Host> hostList, bool cancel = false);
    }
}
