/*
 * Extends the generic RoomType repository with a paged query scoped by a hotel ID.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IRoomTypeRepository : IRepository<RoomType>
    {
        IQueryable<RoomType> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID);
    }
}
