/*
 * Host air rows, served entirely by the generic RepositoryBase members.
 */
using Domain;

namespace Dao.Implement
{
    public class HostAirRepository : RepositoryBase<HostAir>, IHostAirRepository
    {
    }
}
