#region

using Domain;

#endregion

namespace Dao.Implement
{
    /// <summary>
    /// 房态助手Reponsitory
    /// </summary>
    public class RoomStatusAidReponsitory : RepositoryBase<RoomStatusAid>, IRoomStatusAidRepository
    {
    }
}
