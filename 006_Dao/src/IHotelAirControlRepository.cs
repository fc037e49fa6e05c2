/*
 * Lists a hotel's air-control tasks of one type and enabled state.
 */
using System.Collections.Generic;
using Domain;

namespace Dao
{
    public interface IHotelAirControlRepository : IRepository<HotelAirControl>
    {
        IList<HotelAirControl> LoadAll(int hotelID, int type, bool isEnable);
    }
}
