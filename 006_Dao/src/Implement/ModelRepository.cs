/*
 * Provides module records with a paged listing. The total covers all modules, and the page is
 * chosen by a 1-based number after sorting on a runtime column name.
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
    /// 模块Repository
    /// </summary>
    public class ModelRepository : RepositoryBase<Model>, IModelRepository
    {
        public IQueryable<Model> LoadAllByPage(out long total, int page, int rows, string order, string sort)
        {
            var query = LoadAll();
            total = query.LongCount();
            query = query.OrderBy(sort + " " + order)
            .Skip((page - 1) * rows)
            .Take(rows);
            return query;
        }
    }
}
