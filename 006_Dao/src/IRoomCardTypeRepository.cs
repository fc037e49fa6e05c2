/*
 * Finds a room card type by its name.
 */
using Domain;

namespace Dao
{
    public interface IRoomCardTypeRepository : IRepository<RoomCardType>
    {
        RoomCardType Get(string name);
    }
}
