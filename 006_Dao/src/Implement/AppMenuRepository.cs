/*
 * Reads application menu records. One method returns a single page of all menus, sorted by a
 * column name chosen at runtime. The other narrows the full set to one menu type within one hotel.
 */
using System;
using System.Linq;
using Domain;
using NHibernate;
using Dao;
using System.Linq.Dynamic;
using System.Linq.Expressions;

namespace Dao.Implement
{
    public class AppMenuRepository : RepositoryBase<AppMenu>, IAppMenuRepository
    {
        public IQueryable<AppMenu> LoadAllByPage(out long total, int page, int rows, string order, string sort)
        {
            var query = LoadAll();
            // The total is counted before ordering and paging, so it reports every menu and not
            // just the rows on this page.
            total = query.LongCount();
            // Dynamic LINQ builds the ordering from text, e.g. sort "ID" and order "desc" give "ID
            // desc". Pages start at 1: page 3 with rows 20 skips 40 and takes 20.
            query = query.OrderBy(sort + " " + order)
            .Skip((page - 1) * rows)
            .Take(rows);
            return query;
        }

        /// <summary>
        /// 根据菜单类型、酒店ID加载菜单
        /// </summary>
        /// <param name="type"></param>
        /// <param name="hotelID"></param>
        /// <returns></returns>
        public IQueryable<AppMenu> LoadAll(int type,int hotelID)
        {
            return LoadAll().Where(r => r.Type == type && r.HotelID == hotelID);
        }

    }
}
