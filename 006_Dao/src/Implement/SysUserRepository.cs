/*
 * Queries system users, leaving out soft-deleted ones, for paging and for lookups by account, role
 * and group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic;
using Domain;

namespace Dao.Implement
{
    public class SysUserRepository : RepositoryBase<SysUsers>, ISysUserRepository
    {
        /// <summary>
        /// Without groupId, the page holds non-deleted users whose HotelID is 0; a type other than
        /// 0 or 1 keeps that same filter.
        /// </summary>
        public IQueryable<SysUsers> LoadAllByPage(out long total, int page, int rows, string order, string sort,int type, int? groupId,int? hotelID)
        {
            var re = from r in LoadAll()
                     where r.HotelID==0 && r.IsDeleted != true
                     select r;
            if (groupId.HasValue)
            {
                switch (type)
                {
                    // Keeps users whose SysHotelGroup is the group, its child or its grandchild:
                    // with groupId 5, a user in group 12 whose parent is 8 and grandparent is 5 is
                    // included.
                    case 0:
                        //集团下所有人员
                        re = from r in re
                             where r.SysHotelGroup.ID == groupId || r.SysHotelGroup.Parent != null && r.SysHotelGroup.Parent.ID == groupId
                             || r.SysHotelGroup.Parent != null && r.SysHotelGroup.Parent.Parent != null && r.SysHotelGroup.Parent.Parent.ID == groupId
                             select r;
                        break;
                    // Starts again from LoadAll, so the HotelID 0 filter gives way to the given
                    // hotelID, and matching uses Group and its parent rather than SysHotelGroup.
                    case 1:
                        //指定酒店人员
                        re = from r in LoadAll()
                             where r.HotelID == hotelID && r.IsDeleted != true && (r.Group.ID == groupId || r.Group.Parent != null && r.Group.Parent.ID == groupId)
                             select r;
                        break;
                }
            }
            total = re.LongCount();
            re = re.OrderBy(sort + " " + order);
            re = re.Skip((page - 1) * rows).Take(rows);
            return re;
        }

        public SysUsers Get(string account)
        {
            // Returns the first non-deleted user with that account, or null.
            return LoadAll().Where(r => r.Account == account && !r.IsDeleted).FirstOrDefault();
        }

        public IList<SysUsers> GetByRole(int roleId)
        {
            return LoadAll().Where(r => r.Role.ID == roleId && !r.IsDeleted).ToList();
        }

        public IList<SysUsers> GetByGroup(Group group)
        {
            return LoadAll().Where(r => r.Group == group && !r.IsDeleted).ToList();
        }

    }
}
