/*
 * Exposes RoomStatus rows only through the members inherited from the repository base.
 */
using Domain;

namespace Dao.Implement
{
    public class RoomStatusRepository : RepositoryBase<RoomStatus>, IRoomStatusRepository
    {
    }
}
