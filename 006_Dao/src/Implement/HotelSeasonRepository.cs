/*
 * Finds a hotel's season row through LoadAll and FirstOrDefault; null when the hotel has none.
 */
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class HotelSeasonRepository : RepositoryBase<HotelSeason>, IHotelSeasonRepository
    {
        public HotelSeason LoadByHotelID(int hotelID)
        {
            return LoadAll().FirstOrDefault(r => r.HotelID == hotelID);
        }
    }
}
