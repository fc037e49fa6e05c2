/*
 * Extends the generic SysSetting repository with lookups by name string.
 */
using Domain;

namespace Dao
{
    public interface ISysSettingRepository : IRepository<SysSetting>
    {
        /// <summary>
        /// Returns an untyped object, so callers must cast; Get returns the whole SysSetting.
        /// </summary>
        object GetValue(string name);
        SysSetting Get(string name);
    }
}
