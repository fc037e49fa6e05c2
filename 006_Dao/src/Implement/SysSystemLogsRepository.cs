/*
 * Returns system log entries one page at a time, sorted by a column named at runtime. The total is
 * counted before the page is cut.
 */
using System.Linq;
using Domain;
using System.Linq.Dynamic;

namespace Dao.Implement
{
    public class SysSystemLogsRepository : RepositoryBase<SysSystemLogs>, ISysSystemLogsRepository
    {
        public IQueryable<SysSystemLogs> LoadAllByPage(out long total, int page, int rows, string order, string sort)
        {
            var query = LoadAll();
            total = query.LongCount();
            query = query.OrderBy(sort + " " + order)
            .Skip((page - 1) * rows)
            .Take(rows);
            return query;
        }
    }
}
