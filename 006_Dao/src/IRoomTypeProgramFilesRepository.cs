/*
 * Program files of a room type: a paged listing filtered by room type, and deletion of all its
 * files.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IRoomTypeProgramFilesRepository : IRepository<RoomTypeProgramFiles>
    {
        IQueryable<RoomTypeProgramFiles> LoadAllByPage(out long total, int page, int rows, string order, string sort, int roomTypeID);

        void DeleteByRoomTypeID(int roomTypeID);
    }
}
