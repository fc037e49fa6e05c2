/*
 * SysActiveUser rows with only the generic IRepository members.
 */
using Domain;

namespace Dao
{
    public interface ISysActiveUserRepository : IRepository<SysActiveUser>
    {
    }
}
