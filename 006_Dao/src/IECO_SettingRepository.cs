/*
 * ECO settings with an Add returning int beside the generic members.
 */
using Domain;

namespace Dao
{
    public interface IECO_SettingRepository : IRepository<ECO_Setting>
    {
        int Add(ECO_Setting test);
    }
}
