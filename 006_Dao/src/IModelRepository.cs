/*
 * Model rows with a paged, sorted listing that returns its total.
 */
using System.Linq;
using Domain;

namespace Dao
{
    public interface IModelRepository : IRepository<Model>
    {
        IQueryable<Model> LoadAllByPage(out long total, int page, int rows, string order, string sort);
    }
}
