/*
 * Extends the generic RoomTypeSceneModal repository with a list lookup keyed by a RoomTypeScene.
 */
using System.Collections.Generic;
using Domain;

namespace Dao
{
    public interface IRoomTypeSceneModalRepository :IRepository<RoomTypeSceneModal>
    {
        IList<RoomTypeSceneModal> LoadAll(RoomTypeScene scene);
    }
}
