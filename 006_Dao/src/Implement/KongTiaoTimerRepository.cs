/*
 * Keeps KongTiaoTimer rows. New rows are saved, Update marks every row with the given MissonKey as
 * cancelled through SQL, and SelectNoExecuted returns the rows whose IsCancel is 0.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class KongTiaoTimerRepository : RepositoryBase<KongTiaoTimer>, IRoomAirConditionMissionRepository
    {
        #region IRoomAirConditionMissionRepository 成员

        public int Add(KongTiaoTimer test)
        {
            object id = Save(test);
            return 1;
        }

        public int Update(KongTiaoTimer test)
        {
            Session.CreateSQLQuery("update KongTiaoTimer set IsCancel=1 where MissonKey=?").SetString(0,test.MissonKey).ExecuteUpdate();       
            return 1;

        }

        #endregion
        public List<Domain.KongTiaoTimer> SelectNoExecuted()
        {
            // Rows cancelled through Update have IsCancel 1 and so drop out of this list.
            return LoadAll().Where(r=>r.IsCancel==0).ToList();
        }
    }
}
