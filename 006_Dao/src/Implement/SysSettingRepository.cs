using System.Linq;
using Domain;

namespace Dao.Implement
{
    public class SysSettingRepository : RepositoryBase<SysSetting>, ISysSettingRepository
    {
        /// <summary>
        /// The setting's value, or null when there is no row of that name.
        /// </summary>
        public object GetValue(string name)
        {
            SysSetting setting = Get(name);
            return setting == null ? null : setting.Value;
        }

        public SysSetting Get(string name)
        {
            return LoadAll().FirstOrDefault(r => r.Name == name);
        }
    }
}
