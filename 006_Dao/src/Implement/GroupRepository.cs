/*
 * Reads the group tree stored in tb_Groups, where each group points to its parent. Two overloads
 * flatten a subtree into a list in depth-first order, starting either from a given group or from a
 * hotel's root group, and load mapped entities through the repository base. The menu methods
 * instead run plain SQL on fresh stateless sessions and build nested GroupMenu objects, fetching
 * each level's children by parent ID recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Domain;
using System.Data;

namespace Dao.Implement
{
    public class GroupRepository : RepositoryBase<Group>, IGroupRepository
    {
        //根据父ID获取本身及所有子节点
        public IList<Group> GetGroupList(Group group)
        {
            // This is a pre-order walk: the group comes first, then each child's whole subtree in
            // Sort order. For a root R with children A (Sort 1) and B (Sort 2), where A has a
            // child C, the result is R, A, C, B.
            IList<Group> list = new List<Group>();
            if (group == null)
            {
                return list;
            }
            list.Add(group);
            // Every level reloads the groups, so one query runs per node visited. The parent links
            // must form a tree, because a group that is its own ancestor would make the recursion
            // never end.
            IList<Group> subList = LoadAll().Where(r => r.Parent == group).OrderBy(o => o.Sort).ToList();
            foreach (Group temp in subList)
            {
                foreach (Group tempGroup in GetGroupList(temp))
                {
                    list.Add(tempGroup);
                }
            }
            return list;
        }

        //获取根节点下的全部数据
        public IList<Group> GetGroupList(int hotelID)
        {
            IList<Group> list = new List<Group>();
            if (hotelID == 0)
            {
                return list;
            }
            // The hotel's group without a parent is the root. A hotel without groups gets an
            // empty list.
            IList<Group> groups = LoadAll().Where(r => r.HotelID == hotelID && r.Parent == null).ToList();
            if (groups.Count == 0)
            {
                return list;
            }
            // If a hotel has several parentless groups, only the first one returned is used as the
            // root.
            list.Add(groups[0]);
            IList<Group> subList = LoadAll().Where(r => r.Parent == groups[0]).OrderBy(o => o.Sort).ToList();
            foreach (Group temp in subList)
            {
                foreach (Group tempGroup in GetGroupList(temp))
                {
                    list.Add(tempGroup);
                }
            }
            return list; 
        }

        //根据节点ID获取其菜单及所有子菜单
        public GroupMenu GetGroupMenu(int id, int hotelID)
        {
            // Uses a separate stateless session and plain SQL, so the result is a plain GroupMenu
            // tree rather than mapped entities.
            using (var session = SessionFactory.OpenStatelessSession())
            {
                GroupMenu groupMenu = null;
                using (var cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Filtering on both ID and HotelID makes a group that belongs to another hotel
                    // come back as null.
                    cmd.CommandText = "SELECT ID, ParentID, Name, Sort FROM tb_Groups WHERE ID=@ID AND HotelID=@HotelID";
                    var param = cmd.CreateParameter();
                    param.DbType = DbType.Int32;
                    param.ParameterName = "@ID";
                    param.Value = id;
                    cmd.Parameters.Add(param);
                    param = cmd.CreateParameter();
                    param.DbType = DbType.Int32;
                    param.ParameterName = "@HotelID";
                    param.Value = hotelID;
                    cmd.Parameters.Add(param);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            groupMenu = new GroupMenu();
                            // Columns are read by position (0 ID, 2 Name, 3 Sort), so the SELECT
                            // column order must stay as written.
                            groupMenu.ID = reader.GetInt32(0);
                            groupMenu.Name = reader.GetString(2);
                            groupMenu.Sort = reader.GetInt32(3);
                            // Children load while this reader is still open, and each recursive
                            // call opens its own stateless session for its query.
                            IList<GroupMenu> groupMenus = this.GetGroupMenuListByParentID(groupMenu.ID); 
                            foreach (GroupMenu subGroupMenu in groupMenus)
                            {
                                groupMenu.SubGroupMenus.Add(subGroupMenu);
                            }
                        }
                    }
                }
                return groupMenu;
            }
        }

        //根据父节点获取菜单（递归）
        public IList<GroupMenu> GetGroupMenuListByParentID(int? parentId)
        {
            IList<GroupMenu> groupMenus = new List<GroupMenu>(); 
            using (var session = SessionFactory.OpenStatelessSession())
            {
                using (var cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // A null parentId selects the top-level groups of all hotels, because this
                    // query has no HotelID filter.
                    if (parentId.HasValue)
                    {
                        cmd.CommandText = "SELECT ID, ParentID, Name, Sort FROM tb_Groups WHERE ParentID=@ParentID ORDER BY Sort";
                        var param = cmd.CreateParameter();
                        param.DbType = DbType.Int32;
                        param.ParameterName = "@ParentID";
                        param.Value = parentId.Value;
                        cmd.Parameters.Add(param);
                    }
                    else
                    {
                        cmd.CommandText = "SELECT ID, ParentID, Name, Sort FROM tb_Groups WHERE ParentID IS NULL ORDER BY Sort";
                    }
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            GroupMenu groupMenu = new GroupMenu();
                            groupMenu.ID = reader.GetInt32(0);
                            groupMenu.Name = reader.GetString(2);
                            groupMenu.Sort = reader.GetInt32(3);
                            // Listing the children of a group that has three childless children
                            // runs four queries: one for the list and one per child.
                            IList<GroupMenu> subGroupMenus = this.GetGroupMenuListByParentID(groupMenu.ID);
                            foreach (GroupMenu subGroupMenu in subGroupMenus)
                            {
                                groupMenu.SubGroupMenus.Add(subGroupMenu);
                            }
                            groupMenus.Add(groupMenu);
                        }
                    }
                }
            }
            return groupMenus;
        }
    }
}
