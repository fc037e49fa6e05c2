/*
 * App menus: a paged, sorted listing that returns its total, and a list by type and hotel.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IAppMenuRepository : IRepository<AppMenu>
    {
        IQueryable<AppMenu> LoadAllByPage(out long total, int page, int rows, string order, string sort);

        IQueryable<AppMenu> LoadAll(int type, int hotelID);
    }
}
