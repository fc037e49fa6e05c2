using Domain;

namespace Dao
{
    public interface IRoomServiceRecordRepository : IRepository<RoomServiceRecord>
    {
        RoomServiceRecord Get(int hostID, string code, bool status);

        /// <summary>
        /// Builds an open record for the host and the setting's code; the caller saves it.
        /// </summary>
        RoomServiceRecord CreateServiceRecord(Host host, AlarmSetting setting);
    }
}
