/*
 * Extends the generic Test repository with an Add that returns an int.
 */
using Domain;

namespace Dao
{
    public interface ITestRepository : IRepository<Test>
    {
        int Add(Test test);
    }
}
