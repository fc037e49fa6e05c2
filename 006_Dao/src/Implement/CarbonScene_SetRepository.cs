/*
 * Carbon scene rows per host on top of RepositoryBase: lookup filters LoadAll with FirstOrDefault,
 * so a host without a row gives null.
 */
using System.Linq;
using Domain;

namespace Dao.Implement
{
    /// <summary>
    /// Repository for the carbon scene row of each host.
    /// </summary>
    public class CarbonScene_SetRepository : RepositoryBase<CarbonScene>, ICarbonScene_SetRepository
    {
        public CarbonScene GetDataBy(int hostID)
        {
            return LoadAll().FirstOrDefault(r => r.HostID == hostID);
        }

        public void UpdateData(CarbonScene entity)
        {
            Update(entity);
        }

        public int Add(CarbonScene entity)
        {
            object id = Save(entity);
            // Save returns the id as object; it becomes int through its text, so an id outside int
            // range makes int.Parse throw.
            return int.Parse(id.ToString());
        }
    }
}
