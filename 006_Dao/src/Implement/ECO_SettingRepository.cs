/*
 * Saves ECO_Setting rows through the repository base and returns each new row's key parsed to an
 * int.
 */
using Domain;

namespace Dao.Implement
{
    public class ECO_SettingRepository : RepositoryBase<ECO_Setting>, IECO_SettingRepository
    {
        #region IECO_SettingRepository 成员

        public int Add(Domain.ECO_Setting test)
        {
            object id = Save(test);
            return int.Parse(id.ToString());
        }

        #endregion
    }
}
