/*
 * Extends the generic WXMenus repository with a paged query using the shared out-total paging
 * arguments.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IWXMenusRepository : IRepository<WXMenus>
    {
        IQueryable<WXMenus> LoadAllByPage(out long total, int page, int rows, string order, string sort);
    }
}
