/*
 * Extends the generic RoomTypeScene repository with paged queries, a single-scene lookup and a
 * per-room-type list.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;

namespace Dao
{
    public interface IRoomTypeSceneRepository : IRepository<RoomTypeScene>
    {
        IQueryable<RoomTypeScene> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID);
        /// <summary>
        /// Same paging arguments as the overload above, with a room type ID added.
        /// </summary>
        IQueryable<RoomTypeScene> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID, int roomTypeId);
        /// <summary>
        /// Looks up one scene by room type ID and group address string.
        /// </summary>
        RoomTypeScene Get(int roomTypeID,string groupAddress);
        IList<RoomTypeScene> LoadAll(RoomType roomType);
    }
}
