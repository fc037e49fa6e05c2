/*
 * Looks up room card types by Name, returning the first match or null when no type has that name.
 */
using System.Linq;
using Domain;
using System.Data.SqlClient;
using NHibernate;

namespace Dao.Implement
{
    public class RoomCardTypeRepository : RepositoryBase<RoomCardType>, IRoomCardTypeRepository
    {
        public RoomCardType Get(string name)
        {
            return LoadAll().FirstOrDefault(r => r.Name == name);
        }
    }
}
