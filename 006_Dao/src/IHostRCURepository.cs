/*
 * Fetches the RCU row of a host by its host id.
 */
using Domain;

namespace Dao
{
    public interface IHostRCURepository : IRepository<HostRCU>
    {
        HostRCU GetByHostID(int hostID);
    }
}
