/*
 * RoomStatus rows with only the generic IRepository members.
 */
using Domain;

namespace Dao
{
    public interface IRoomStatusRepository : IRepository<RoomStatus>
    {
    }
}
