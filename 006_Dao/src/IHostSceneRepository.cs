/*
 * Finds a host's scene by its group address text.
 */
using Domain;

namespace Dao
{
    public interface IHostSceneRepository : IRepository<HostScene>
    {
        HostScene Get(int hostID, string address);
    }
}
