/*
 * Finds a host's RCU row through LoadAll; null when the host has none.
 */
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class HostRCURepository : RepositoryBase<HostRCU>, IHostRCURepository
    {
        public HostRCU GetByHostID(int hostID)
        {
            return LoadAll().FirstOrDefault(r => r.HostID == hostID);
        }
    }
}
