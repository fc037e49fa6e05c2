using System.Collections.Generic;
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class HotelAirControlRepository : RepositoryBase<HotelAirControl>, IHotelAirControlRepository
    {
        /// <summary>
        /// The hotel's air-control tasks of one type (2 power on, 3 power off).
        /// </summary>
        public IList<HotelAirControl> LoadAll(int hotelID, int type, bool isEnable)
        {
            return LoadAll().Where(r => r.HotelID == hotelID && r.Type == type && r.IsEnable == isEnable).ToList();
        }
    }
}
