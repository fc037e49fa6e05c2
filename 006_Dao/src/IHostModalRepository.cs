/*
 * Modal state rows of a host: one by modal address, or all of them.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IHostModalRepository : IRepository<HostModal>
    {
        HostModal Get(int hostID, string modalAddress);

        IQueryable<HostModal> LoadByHostID(int hostID);
    }
}
