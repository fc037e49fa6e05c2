/*
 * Log rows of RoomNobodyHowTo, with an Add returning int.
 */
using Domain;

namespace Dao
{
    public interface IRoomNoBodyHowToLogRepository : IRepository<RoomNobodyHowToLog>
    {
        int Add(RoomNobodyHowToLog test);
    }
}
