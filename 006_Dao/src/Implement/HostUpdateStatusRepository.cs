using System.Linq;
using Domain;

namespace Dao.Implement
{
    /// <summary>
    /// 自建主机升级状态存取
    /// </summary>
    public class HostUpdateStatusRepository : RepositoryBase<HostUpdateStatus>, IHostUpdateStatusRepository
    {
        #region IHostUpdateStatusRepository 成员
        /// <summary>
        /// 根据自建主机和状态获取
        /// </summary>
        /// <param name="host"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public HostUpdateStatus Get(Host host, int status)
        {
            // Hosts are compared as mapped entities. With no ordering, the row returned is
            // unspecified when several match, and the result is null when none match.
            return LoadAll().FirstOrDefault(r => r.Host == host && r.Status == status);
        }
        /// <summary>
        /// 根据自建主机和升级版本获取
        /// </summary>
        /// <param name="host"></param>
        /// <param name="hostUpdate"></param>
        /// <returns></returns>
        public HostUpdateStatus Get(Host host, HostUpdate hostUpdate)
        {
            // Returns the first status for this host and update, or null.
            return LoadAll().FirstOrDefault(r => r.Host == host && r.HostUpdate == hostUpdate);
        }
        /// <summary>
        /// 根据自建主机，升级版本、状态获取
        /// </summary>
        /// <param name="host"></param>
        /// <param name="hostUpdate"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public HostUpdateStatus Get(Host host, HostUpdate hostUpdate, int status)
        {
            // Returns the first row matching all three values, or null.
            return LoadAll().FirstOrDefault(r => r.Host == host && r.HostUpdate == hostUpdate && r.Status == status);
        }
        #endregion
    }
}
