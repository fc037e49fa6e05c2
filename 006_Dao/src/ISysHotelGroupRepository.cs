/*
 * Extends the generic SysHotelGroup repository with a list query taking a group, and a GroupMenu
 * lookup by ID.
 */
using System.Collections.Generic;
using Domain;

namespace Dao
{
    public interface ISysHotelGroupRepository : IRepository<SysHotelGroup>
    {
        IList<SysHotelGroup> GetGroupList(SysHotelGroup group);
        GroupMenu GetGroupMenu(int id);
    }
}
