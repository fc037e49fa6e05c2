#region


using Domain;
using NHibernate;
using NHibernate.Linq;
using Spring.Data.NHibernate;

#endregion

namespace Dao.Implement
{
    /// <summary>
    /// 当前登录系统的用户Repository
    /// </summary>
    public class SysActiveUserRepository : RepositoryBase<SysActiveUser>, ISysActiveUserRepository
    {
    }
}
