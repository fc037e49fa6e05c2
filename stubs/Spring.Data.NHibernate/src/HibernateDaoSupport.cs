// Stand-in for Spring.NET's HibernateDaoSupport: the program sets SessionFactory, as Spring did.
using NHibernate;

namespace Spring.Data.NHibernate.Generic.Support
{
    public abstract class HibernateDaoSupport
    {
        public ISessionFactory SessionFactory
        {
            get { return HibernateTemplate == null ? null : HibernateTemplate.SessionFactory; }
            set { HibernateTemplate = new HibernateTemplate(value); }
        }

        public HibernateTemplate HibernateTemplate { get; private set; }

        /// <summary>
        /// A new session on each use, left open for the lazy loads of what it returns.
        /// </summary>
        protected ISession Session
        {
            get { return SessionFactory.OpenSession(); }
        }
    }
}
