using System.Linq;
using Domain;

namespace Dao.Implement
{
    /// <summary>
    /// Repository for the state of each host's modals (circuits).
    /// </summary>
    public class HostModalRepository : RepositoryBase<HostModal>, IHostModalRepository
    {
        public HostModal Get(int hostID, string modalAddress)
        {
            return LoadAll().FirstOrDefault(r => r.HostID == hostID && r.Modal.ModalAddress == modalAddress);
        }

        public IQueryable<HostModal> LoadByHostID(int hostID)
        {
            return LoadAll().Where(r => r.HostID == hostID);
        }
    }
}
