using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NHibernate;
using NHibernate.Linq;
using Spring.Data.NHibernate.Generic.Support;

namespace Dao.Implement
{
    public abstract class RepositoryBase<T> : HibernateDaoSupport, IRepository<T> where T : class
    {
        // Each query reads in a session of its own, left open so that what it loads stays lazily
        // loadable. NHibernate's LINQ provider holds its session weakly: the table keeps the
        // session alive as long as the query, or one built on it, is.
        private static readonly ConditionalWeakTable<IQueryProvider, ISession> QuerySessions = new ConditionalWeakTable<IQueryProvider, ISession>();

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
            ISession session = SessionFactory.OpenSession();
            IQueryable<T> query = session.Query<T>();
            QuerySessions.Add(query.Provider, session);
            return query;
        }
    }
}
