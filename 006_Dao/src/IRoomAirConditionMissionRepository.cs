using System.Collections.Generic;
using Domain;

namespace Dao
{
    public interface IRoomAirConditionMissionRepository : IRepository<KongTiaoTimer>
    {
        int Add(KongTiaoTimer test);

        /// <summary>
        /// Cancels the mission (KongTiaoTimerRepository.Update), unlike IRepository.Update.
        /// </summary>
        new int Update(KongTiaoTimer test);

        List<KongTiaoTimer> SelectNoExecuted();
    }
}
