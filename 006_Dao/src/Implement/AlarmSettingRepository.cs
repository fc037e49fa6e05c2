using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class AlarmSettingRepository : RepositoryBase<AlarmSetting>, IAlarmSettingRepository
    {
        /// <summary>
        /// The hotel's setting of that type ('A' or 'C') and code; null means the feature is off.
        /// </summary>
        public AlarmSetting Get(int hotelID, char type, string code)
        {
            return LoadAll().FirstOrDefault(r => r.HotelID == hotelID && r.Type == type && r.Code == code);
        }
    }
}
