/*
 * Channels of a room type: a paged listing filtered by room type, and deletion of all its
 * channels.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IRoomTypeChannelsRepository : IRepository<RoomTypeChannels>
    {
        IQueryable<RoomTypeChannels> LoadAllByPage(out long total, int page, int rows, string order, string sort, int roomTypeId);

        void DeleteByRoomTypeID(int roomTypeID);
    }
}
