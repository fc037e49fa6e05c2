/*
 * Generic persistence contract that every repository interface here except the energy statistics
 * one extends: get by id, save returning the id, update, save-or-update, delete one or many, and a
 * query over all rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dao
{
    public interface IRepository<T> where T : class
    {
        T Get(object id);

        /// <summary>
        /// Returns the generated identifier.
        /// </summary>
        object Save(T entity);

        void Update(T entity);

        void SaveOrUpdate(T entity);

        void Delete(object id);

        void Delete(IList<object> idList);

        IQueryable<T> LoadAll();
    }
}
