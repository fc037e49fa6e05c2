/*
 * Looks up one alarm setting of a hotel by type character and code.
 */
using Domain;

namespace Dao
{
    public interface IAlarmSettingRepository : IRepository<AlarmSetting>
    {
        AlarmSetting Get(int hotelID, char type, string code);
    }
}
