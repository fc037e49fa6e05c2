/*
 * Adds an int-returning Add and an Update that hides IRepository.Update with new.
 */
using Domain;

namespace Dao
{
    public interface IRoomNoBodyHowToRepository : IRepository<RoomNobodyHowTo>
    {
        int Add(RoomNobodyHowTo test);

        new int Update(RoomNobodyHowTo rh);
    }
}
