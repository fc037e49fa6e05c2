/*
 * Extends the generic SysUsers repository with paging, a lookup by account string, and lists by
 * role ID or Group.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;

namespace Dao
{
    public interface ISysUserRepository : IRepository<SysUsers>
    {
        /// <summary>
        /// Paging also takes an int type plus nullable groupId and hotelID.
        /// </summary>
        IQueryable<SysUsers> LoadAllByPage(out long total, int page, int rows, string order, string sort, int type, int? groupId,int? hotelID);

        SysUsers Get(string account);

        IList<SysUsers> GetByRole(int roleId);

        IList<SysUsers> GetByGroup(Group group);
    }
}
