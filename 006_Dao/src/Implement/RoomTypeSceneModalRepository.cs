/*
 * Lists the modals linked to one scene by entity equality on Scene; a null scene yields an empty
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class RoomTypeSceneModalRepository : RepositoryBase<RoomTypeSceneModal>, IRoomTypeSceneModalRepository
    {
        public IList<RoomTypeSceneModal> LoadAll(RoomTypeScene scene)
        {
            return LoadAll().Where(r => r.Scene != null && r.Scene == scene).ToList();
        }
    }
}
