using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using Spring.Data.NHibernate.Generic.Support;

namespace Dao.Implement
{
    public abstract class RepositoryBase<T> : HibernateDaoSupport, IRepository<T> where T : class
    {
        public virtual T Get(object id)
        {
            return HibernateTemplate.Get<T>(id);
        }

        public virtual object Save(T entity)
        {
            return HibernateTemplate.Save(entity);
        }

        public virtual void Update(T entity)
        {
            HibernateTemplate.Update(entity);
        }

        public virtual void SaveOrUpdate(T entity)
        {
            HibernateTemplate.SaveOrUpdate(entity);
        }

        public virtual void Delete(object id)
        {
            // An unknown id deletes nothing.
            T entity = HibernateTemplate.Get<T>(id);
            if (entity != null)
            {
                HibernateTemplate.Delete(entity);
            }
        }

        public virtual void Delete(IList<object> idList)
        {
            foreach (object id in idList)
            {
                Delete(id);
            }
        }

        public virtual IQueryable<T> LoadAll()
        {
            return Session.Query<T>();
        }
    }
}
