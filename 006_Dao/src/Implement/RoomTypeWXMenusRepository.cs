/*
 * Queries and deletes room type menu records on top of the base repository's LoadAll query. It
 * offers a sorted page, a filter by room type ID, and deletion of all menus for one room type.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Common;
using System.Linq.Expressions;
using System.Linq.Dynamic;

namespace Dao.Implement
{
    public class RoomTypeWXMenusRepository : RepositoryBase<RoomTypeWXMenus>, IRoomTypeWXMenusRepository
    {
        public IQueryable<RoomTypeWXMenus> LoadAllByPage(out long total, int page, int rows, string order, string sort)
        {
            var query = LoadAll();
            total = query.LongCount();

            // Sort and order are joined into one Dynamic LINQ ordering, e.g. "ID" and "desc" give
            // "ID desc".
            query = query.OrderBy(sort + " " + order);
            // Page is 1-based: page 3 with rows 10 skips 20 and takes 10.
            query = query.Skip((page - 1) * rows).Take(rows);
            return query;
        }

        public IQueryable<RoomTypeWXMenus> LoadAll(int roomTypeID)
        {
            return LoadAll().Where(r => r.RoomType.ID == roomTypeID);
        }

        public void DeleteByRoomTypeID(int roomTypeID)
        {
            // Matches are loaded into a list first, so deleting by ID does not run while the query
            // is still being enumerated.
            IList<RoomTypeWXMenus> lists = LoadAll(roomTypeID).ToList();
            foreach (RoomTypeWXMenus list in lists)
            {
                Delete(list.ID);
            }
        }
    }
}
