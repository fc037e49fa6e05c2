/*
 * Extends the generic SysAuthority repository with a lookup by name string.
 */
using Domain;

namespace Dao
{
    public interface ISysAuthorityRepository : IRepository<SysAuthority>
    {
        SysAuthority Get(string name);
    }
}
