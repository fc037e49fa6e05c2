using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class HostSceneRepository : RepositoryBase<HostScene>, IHostSceneRepository
    {
        /// <summary>
        /// The host's scene with that group address, or null.
        /// </summary>
        public HostScene Get(int hostID, string address)
        {
            return LoadAll().FirstOrDefault(r => r.HostID == hostID && r.Scene.GroupAddress == address);
        }
    }
}
