/*
 * Finds a host's room service by its code text.
 */
using Domain;

namespace Dao
{
    public interface IRoomServiceRepository : IRepository<RoomService>
    {
        RoomService Get(int hostID, string code);
    }
}
