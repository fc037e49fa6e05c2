/*
 * Queries scene modes defined per room type. Hotel filtering goes through the scene's room type,
 * so a scene belongs to a hotel only through its room type. There are paged listings by hotel and
 * by hotel plus room type, a single lookup by room type and group address, and a full unpaged list
 * for one room type.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Domain;
using NHibernate;
using NHibernate.Linq;
using System.Linq.Expressions;
using System.Linq.Dynamic;

#endregion

namespace Dao.Implement
{
    /// <summary>
    /// 房型情景模式Repository
    /// </summary>
    public class RoomTypeSceneRepository : RepositoryBase<RoomTypeScene>, IRoomTypeSceneRepository
    {
        public IQueryable<RoomTypeScene> LoadAllByPage(out long total, int page, int rows, string order, string sort,int hotelID)
        {
            // Scenes are matched to the hotel through their room type navigation property.
            var query = LoadAll().Where(r => r.RoomType.HotelID == hotelID);
            // The total counts all of the hotel's scenes before paging.
            total = query.LongCount();
            query = query.OrderBy(sort + " " + order)
                    .Skip((page - 1) * rows)
                    .Take(rows);
                return query;

        }

        /// <summary>
        /// 按房型分页加载
        /// </summary>
        /// <param name="hotelID"></param>
        /// <param name="roomTypeId"></param>
        /// <returns></returns>
        public IQueryable<RoomTypeScene> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID, int roomTypeId)
        {
            var query = LoadAll();
            // The room type must also match by ID, which narrows the listing to the scenes of one
            // room type in that hotel.
            query = query.Where(r => r.RoomType.HotelID == hotelID && r.RoomType != null && r.RoomType.ID == roomTypeId);
            total = query.LongCount();
            // As in the other overload, the text ordering is parsed by Dynamic LINQ and pages
            // start at 1.
            query = query.OrderBy(sort + " " + order)
                    .Skip((page - 1) * rows)
                    .Take(rows);
                return query;
        }

        public RoomTypeScene Get(int roomTypeID, string groupAddress)
        {
            // Returns null if that room type has no scene with the given group address.
            return LoadAll().FirstOrDefault(r => r.RoomType.ID == roomTypeID && r.GroupAddress == groupAddress);
        }

        public IList<RoomTypeScene> LoadAll(RoomType roomType)
        {
            // Unlike the paged methods, this runs the query immediately and returns every scene of
            // the room type as a list.
            return LoadAll().Where(r => r.RoomType!=null && r.RoomType==roomType).ToList();
        }
    }
}
