/*
 * Handles room types with soft deletion. Deleting marks a record with IsDeleted and a modification
 * time, without removing the row. The paged listing hides marked records, so soft-deleted room
 * types drop out of listings while staying in the database.
 */
#region

using System;
using System.Linq;
using Domain;
using NHibernate;
using NHibernate.Linq;
using System.Linq.Expressions;
using System.Linq.Dynamic;
using System.Collections.Generic;

#endregion

namespace Dao.Implement
{
    /// <summary>
    /// 房间类型Repository
    /// </summary>
    public class RoomTypeRepository : RepositoryBase<RoomType>, IRoomTypeRepository
    {
        public IQueryable<RoomType> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID)
        {

            // Only room types of the given hotel that are not marked deleted are counted and
            // paged.
            var query = LoadAll().Where(r => r.HotelID ==hotelID && r.IsDeleted!=true);
            total = query.LongCount();
            // Pages start at 1, e.g. page 2 with rows 10 skips 10.
            query = query.OrderBy(sort + " " + order)
            .Skip((page - 1) * rows)
            .Take(rows);
            return query;
        }


        /// <summary>
        /// 根据ID删除纪录
        /// </summary>
        /// <param name="id"></param>
        public override void Delete(object id)
        {
            // Overrides the base delete to set a flag instead of removing the row. An unknown id
            // returns quietly without an error.
            RoomType entity = HibernateTemplate.Get<RoomType>(id);
            if (entity == null)
            {
                return;
            }
            entity.IsDeleted = true;
            // The local time of the delete is recorded as the last modification.
            entity.Last_Modified_Time = DateTime.Now;
            HibernateTemplate.Update(entity);
        }

        /// <summary>
        /// Applies the same soft delete to each id in turn. Ids with no matching room type are
        /// skipped, and the rest are still marked.
        /// </summary>
        public override void Delete(IList<Object> idList)
        {
            foreach (Object id in idList)
            {
                RoomType entity = HibernateTemplate.Get<RoomType>(id);
                if (entity == null)
                {
                    continue;
                }
                entity.IsDeleted = true;
                entity.Last_Modified_Time =DateTime.Now;
                HibernateTemplate.Update(entity);
            }
        }
    }
}
