/*
 * Fetches the season settings of one hotel by its id.
 */
using Domain;

namespace Dao
{
    public interface IHotelSeasonRepository : IRepository<HotelSeason>
    {
        HotelSeason LoadByHotelID(int hotelID);
    }
}
