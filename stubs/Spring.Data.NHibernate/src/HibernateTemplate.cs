// Stand-in for Spring.NET's Spring.Data.NHibernate (not served): the members the Dao repositories
// call, over NHibernate. Every call opens its own session, so no session is shared between threads
// and reads are never served from an old cache. Reading sessions are left open, so that the
// entities they return stay lazily loadable; writing sessions flush and close.
using System;
using NHibernate;

namespace Spring.Data.NHibernate.Generic
{
    public class HibernateTemplate
    {
        public HibernateTemplate(ISessionFactory sessionFactory)
        {
            SessionFactory = sessionFactory;
        }

        public ISessionFactory SessionFactory { get; private set; }

        public T Get<T>(object id)
        {
            return SessionFactory.OpenSession().Get<T>(id);
        }

        public object Save(object entity)
        {
            object id = null;
            Write(s => id = s.Save(entity));
            return id;
        }

        public void Update(object entity)
        {
            Write(s => s.Update(entity));
        }

        public void SaveOrUpdate(object entity)
        {
            Write(s => s.SaveOrUpdate(entity));
        }

        public void Delete(object entity)
        {
            Write(s => s.Delete(entity));
        }

        private void Write(Action<ISession> action)
        {
            using (ISession session = SessionFactory.OpenSession())
            {
                action(session);
                session.Flush();
            }
        }
    }
}
