#region

using Domain;
using NHibernate;
using NHibernate.Linq;
using System.Linq.Dynamic;
using System.Linq.Expressions;

#endregion

namespace Dao.Implement
{
    public class TestRepository : RepositoryBase<Test>, ITestRepository
    {
        /// <summary>
        /// Saves a test record and always reports 1, ignoring the identifier that Save returns.
        /// </summary>
        public int Add(Test test)
        {
            Save(test);
            return 1;
        }
    }
}
