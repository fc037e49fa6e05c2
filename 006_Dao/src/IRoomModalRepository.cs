/*
 * Room modals with a paged, sorted listing that returns its total.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IRoomModalRepository : IRepository<RoomModal>
    {
        IQueryable<RoomModal> LoadAllByPage(out long total, int page, int rows, string order, string sort);
    }
}
