/*
 * Pages through the RoomTypeProgramFiles rows of one room type, and deletes all of a room type's
 * rows with one Delete per row.
 */
using System.Linq;
using Domain;
using System.Linq.Dynamic;
using System.Linq.Expressions;
using NHibernate;
using NHibernate.Impl;  

namespace Dao.Implement
{
    public class RoomTypeProgramFilesRepository : RepositoryBase<RoomTypeProgramFiles>, IRoomTypeProgramFilesRepository
    {
        //根据房型ID查找数据
        public IQueryable<RoomTypeProgramFiles> LoadAllByPage(out long total, int page, int rows, string order, string sort, int roomTypeID)
        {
            // Rows without a room type are left out, and the total is taken before paging: 45 rows
            // with 20 per page give a total of 45, and page 3 holds 5 rows.
            var temp = LoadAll().Where(r=> r.RoomType != null && r.RoomType.ID == roomTypeID);
            total = temp.LongCount();
            temp = temp.OrderBy(sort + " " + order);
            temp = temp.Skip((page - 1) * rows).Take(rows);
            return temp;
        }

        //根据房型ID删除节目信息
        public void DeleteByRoomTypeID(int roomTypeID)
        {
            // The matching rows are loaded in full first, and each is then removed with its own
            // Delete call by ID.
            var list = LoadAll().Where(r => r.RoomType.ID == roomTypeID).ToList();
            foreach (RoomTypeProgramFiles item in list)
            {
                Delete(item.ID);
            }
        }
    }
}
