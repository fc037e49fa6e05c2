// Stand-in for Spring.NET's Spring.Data.NHibernate (not served): the members the Dao repositories
// call, over NHibernate. Every call opens its own session, so no session is shared between threads
// and reads are never served from an old cache. A reading session is left open, so that the
// entities it returns stay lazily loadable. Writes run in a session of their own, which flushes
// and closes. Update, SaveOrUpdate and Delete merge the entity into it: the entity and the lazy
// proxies it holds stay with the session that read them (attaching them to a second open session
// fails).
using NHibernate;
using NHibernate.Persister.Entity;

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
            using (ISession session = SessionFactory.OpenSession())
            {
                object id = session.Save(entity);
                session.Flush();
                return id;
            }
        }

        public void Update(object entity)
        {
            Merge(entity);
        }

        public void SaveOrUpdate(object entity)
        {
            Merge(entity);
        }

        public void Delete(object entity)
        {
            using (ISession session = SessionFactory.OpenSession())
            {
                session.Delete(session.Merge(entity));
                session.Flush();
            }
        }

        private void Merge(object entity)
        {
            using (ISession session = SessionFactory.OpenSession())
            {
                object copy = session.Merge(entity);
                session.Flush();
                // A new entity gets the generated identifier, as SaveOrUpdate gives it. A composite
                // id is the entity itself, whose key values are the caller's already.
                IEntityPersister persister = session.GetSessionImplementation().GetEntityPersister(null, copy);
                if (!persister.IdentifierType.IsComponentType)
                {
                    persister.SetIdentifier(entity, persister.GetIdentifier(copy));
                }
            }
        }
    }
}
