/*
 * Stores records of update packages for room hosts. It offers a paged listing limited to one
 * hotel, and a lookup of a single package by its MD5 value within a hotel.
 */
#region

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
    /// 客房终端升级包记录Repository
    /// </summary>
    public class HostUpdateRepository : RepositoryBase<HostUpdate>, IHostUpdateRepository
    {
        public IQueryable<HostUpdate> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID)
        {
            var query = LoadAll().Where(r => r.HotelID == hotelID);
            // The count covers every package of the hotel and is taken before ordering and paging.
            total = query.LongCount();
            // The sort text is parsed by Dynamic LINQ, e.g. "Md5 asc". Pages start at 1.
            query = query.OrderBy(sort + " " + order)
            .Skip((page - 1) * rows)
            .Take(rows);
            return query;
        }

        /// <summary>
        /// 根据升级包MD5值查询升级包记录
        /// </summary>
        /// <param name="md5"></param>
        /// <param name="hotelID"></param>
        /// <returns></returns>
        public HostUpdate Get(string md5,int hotelID)
        {
            // Returns null when no package in this hotel has the given MD5.
            return LoadAll().FirstOrDefault(r => r.Md5 == md5 && r.HotelID==hotelID);
        }
    }
}
