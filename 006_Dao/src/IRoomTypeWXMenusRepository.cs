/*
 * Extends the generic RoomTypeWXMenus repository with paging, a query by room type ID and a delete
 * by room type ID.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IRoomTypeWXMenusRepository : IRepository<RoomTypeWXMenus>
    {
        IQueryable<RoomTypeWXMenus> LoadAllByPage(out long total, int page, int rows, string order, string sort);

        IQueryable<RoomTypeWXMenus> LoadAll(int roomTypeID);


        /// <summary>
        /// Returns nothing, so callers get no count of removed rows.
        /// </summary>
        void DeleteByRoomTypeID(int roomTypeID);
    }
}
