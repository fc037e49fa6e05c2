/*
 * Lists timing-control tasks that are due, as a raw DataTable.
 */
using System.Data;
using Domain;

namespace Dao
{
    public interface IHostTimingControlRepository : IRepository<HostTimingControl>
    {
        DataTable LoadHostTimingToExec();
    }
}
