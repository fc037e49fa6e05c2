/*
 * Looks up a host's room service by code through a LoadAll query, returning the first match or
 * null.
 */
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class RoomServiceRepository : RepositoryBase<RoomService>, IRoomServiceRepository
    {
        public RoomService Get(int hostID, string code)
        {
            return LoadAll().FirstOrDefault(r => r.HostID == hostID && r.Code == code);
        }
    }
}
