/*
 * Host air rows with only the generic IRepository members.
 */
using Domain;

namespace Dao
{
    public interface IHostAirRepository : IRepository<HostAir>
    {
    }
}
