/*
 * Extends the generic SysOauth2 repository with paging, lookups by code or refresh token, and a
 * String getter.
 */
using System;
using System.Linq;
using Domain;

namespace Dao
{
    public interface ISysOauth2Repository : IRepository<SysOauth2>
    {
        IQueryable<SysOauth2> LoadAllByPage(out long total, int page, int rows, string order, string sort);

        SysOauth2 Get(string code);

        SysOauth2 GetByRefreshToken(string refreshToken);

        /// <summary>
        /// Unlike the other members, returns a String rather than SysOauth2 data.
        /// </summary>
        String GetXiaoDuToken();
    }
}
