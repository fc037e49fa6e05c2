/*
 * Extends the generic SysSystemLogs repository with a paged query using the shared out-total
 * paging arguments.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface ISysSystemLogsRepository : IRepository<SysSystemLogs>
    {
        IQueryable<SysSystemLogs> LoadAllByPage(out long total, int page, int rows, string order, string sort);
    }
}
