/*
 * Pages room modals: total counts every row, then a dynamic "sort order" clause and 1-based
 * Skip/Take select one page.
 */
using System.Linq;
using Domain;
using System.Linq.Dynamic;

namespace Dao.Implement
{
    public class RoomModalRepository : RepositoryBase<RoomModal>, IRoomModalRepository
    {
        public IQueryable<RoomModal> LoadAllByPage(out long total, int page, int rows, string order, string sort)
        {
            var re = from r in LoadAll()
                     select r;
            total = re.LongCount();
            re = re.OrderBy(sort + " " + order);
            re = re.Skip((page - 1) * rows).Take(rows);
            return re;
        }
    }
}
