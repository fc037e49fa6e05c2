/*
 * Stores and reads ECO_Detail rows through the repository base, and resets the IsTrigger flag of
 * every row with a single SQL update.
 */
using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class ECO_DetailRepository : RepositoryBase<ECO_Detail>, IECO_DetailRepository
    {
        #region IECO_DetailRepository 成员

        public int Add(Domain.ECO_Detail test)
        {
            object id = Save(test);
            // Save hands back the generated key as an object, which is printed and parsed, so a
            // key that is not a whole number would make int.Parse throw.
            return int.Parse(id.ToString());
        }
        public ECO_Detail GetDetail(int hotelid, int hostid)
        {
            return LoadAll().Where(A=>A.HostID==hostid && A.HotelID==hotelid).FirstOrDefault();
        }
        /// <summary>
        /// 触发归零
        /// </summary>
        public void ZeroRefresh()
        {
            Session.CreateSQLQuery("update ECO_Detail set IsTrigger=0;").ExecuteUpdate();
       
        }
        #endregion
    }
}
