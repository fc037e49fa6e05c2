/*
 * Groups listed by an example group or by hotel, and group menus by id and hotel or by parent id,
 * which may be null.
 */
using System.Collections.Generic;
using Domain;

namespace Dao
{
    public interface IGroupRepository : IRepository<Group>
    {
        IList<Group> GetGroupList(Group group);

        IList<Group> GetGroupList(int hotelID);

        GroupMenu GetGroupMenu(int id, int hotelID);

        IList<GroupMenu> GetGroupMenuListByParentID(int? parentId);
    }
}
