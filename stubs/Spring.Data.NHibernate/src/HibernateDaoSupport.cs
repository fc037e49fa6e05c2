// Stand-in for Spring.NET's HibernateDaoSupport: the program sets SessionFactory, as Spring did.
using System;
using NHibernate;

namespace Spring.Data.NHibernate.Generic.Support
{
    public abstract class HibernateDaoSupport
    {
        [ThreadStatic]
        private static ISession threadSession;

        public ISessionFactory SessionFactory
        {
            get { return HibernateTemplate == null ? null : HibernateTemplate.SessionFactory; }
            set { HibernateTemplate = new HibernateTemplate(value); }
        }

        public HibernateTemplate HibernateTemplate { get; private set; }

        /// <summary>
        /// This thread's session. The repositories run SQL and commands on it, which load no
        /// entities, so it holds no cache; it is kept, so that a connection a command borrows from
        /// it is not lost.
        /// </summary>
        protected ISession Session
        {
            get
            {
                if (threadSession == null || threadSession.SessionFactory != SessionFactory)
                {
                    if (threadSession != null)
                        threadSession.Dispose();
                    threadSession = SessionFactory.OpenSession();
                }
                return threadSession;
            }
        }
    }
}
