/*
 * Finds a host's update status by status code, by update, or by both.
 */
using Domain;

namespace Dao
{
    public interface IHostUpdateStatusRepository : IRepository<HostUpdateStatus>
    {
        HostUpdateStatus Get(Host host, int status);

        HostUpdateStatus Get(Host host, HostUpdate hostUpdate);

        HostUpdateStatus Get(Host host, HostUpdate hostUpdate, int status);
    }
}
