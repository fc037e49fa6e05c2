/*
 * Lists a room type's RoomTypeChannels rows one page at a time, and deletes all of a room type's
 * rows one by one.
 */
using System.Linq;
using Domain;
using System.Linq.Dynamic;
using System.Linq.Expressions;
using NHibernate;
using NHibernate.Impl;

namespace Dao.Implement
{
    public class RoomTypeChannelsRepository : RepositoryBase<RoomTypeChannels>, IRoomTypeChannelsRepository
    {
        //根据房型ID查找数据
        public IQueryable<RoomTypeChannels> LoadAllByPage(out long total, int page, int rows, string order, string sort, int roomTypeId)
        {
            var temp = LoadAll();
            // Rows with no room type are left out before counting, so they never appear in the
            // total or in any page.
            temp = temp.Where(r => r.RoomType != null && r.RoomType.ID == roomTypeId);
            total = temp.LongCount();
            temp = temp.OrderBy(sort + " " + order);
            temp = temp.Skip((page - 1) * rows).Take(rows);
            return temp;
        }

        //根据房型ID删除频道信息
        public void DeleteByRoomTypeID(int roomTypeID)
        {
            // The matching rows are loaded in full first, and each is then removed with its own
            // Delete call by ID.
            var list = LoadAll().Where(r => r.RoomType.ID == roomTypeID).ToList();
            foreach (RoomTypeChannels item in list)
            {
                Delete(item.ID);
            }
        }
    }
}
