/*
 * Extends the generic SysRole repository with a paged query and a lookup by name string.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface ISysRoleRepository : IRepository<SysRole>
    {
        IQueryable<SysRole> LoadAllByPage(out long total, int page, int rows, string order, string sort);

        SysRole Get(string name);
    }
}
