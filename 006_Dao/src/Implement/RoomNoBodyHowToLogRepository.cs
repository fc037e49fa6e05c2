/*
 * Saves a room nobody log record through the base repository and always reports 1.
 */
using Domain;

namespace Dao.Implement
{
    public class RoomNoBodyHowToLogRepository : RepositoryBase<RoomNobodyHowToLog>, IRoomNoBodyHowToLogRepository
    {
        public int Add(RoomNobodyHowToLog test)
        {
            this.Save(test);
            return 1;
        }
    }
}
