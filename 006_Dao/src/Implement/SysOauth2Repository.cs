/*
 * Looks up stored OAuth2 records and keeps one XiaoDu access token among them. The lookups by code
 * and by refresh token take the record with the highest ID when several match. The paged listing
 * counts all records before sorting and paging. GetXiaoDuToken reuses the stored token until its
 * deadline passes; otherwise it requests a new one through XiaoDuOperation and saves it onto the
 * existing record or a new one.
 */
using System;
using System.Linq;
using Domain;
using Common;
using System.Linq.Expressions;
using System.Linq.Dynamic;
using System.Data;
using System.Data.SqlClient;
using NHibernate;

namespace Dao.Implement
{
    public class SysOauth2Repository : RepositoryBase<SysOauth2>, ISysOauth2Repository
    {
        public IQueryable<SysOauth2> LoadAllByPage(out long total, int page, int rows, string order, string sort)
        {
            var query = LoadAll();
            // The total counts all records, not only the returned page; page 2 with rows 10 skips
            // 10.
            total = query.LongCount();

            query = query.OrderBy(sort + " " + order);
            query = query.Skip((page - 1) * rows).Take(rows);
            return query;
        }

        public SysOauth2 Get(string code)
        {
            return LoadAll().Where(r => r.Code == code).OrderByDescending(r => r.ID).FirstOrDefault();
        }

        public SysOauth2 GetByRefreshToken(string refreshToken)
        {
            return LoadAll().Where(r => r.RefreshToken == refreshToken).OrderByDescending(r => r.ID).FirstOrDefault();
        }

        /// <summary>
        /// 获取小度语音Token
        /// </summary>
        /// <returns></returns>
        public string GetXiaoDuToken()
        {
            SysOauth2 sysOauth2 = LoadAll().Where(r => r.RedirectUri == "https://dueros.baidu.com/business/oauth/v2/token").OrderByDescending(r => r.ID).FirstOrDefault();
            // CreatedDate holds the token deadline set below, so a date earlier than now means the
            // token has expired; a missing record also triggers a request.
            if (sysOauth2 == null || sysOauth2.CreatedDate < DateTime.Now)
            {
                XiaoDuError result = Common.XiaoDuOperation.GetXiaoDuAccessToken();
                // Only errno 0 counts as success; any other reply, or none, yields an empty string
                // and nothing is saved.
                if (result != null && result.errno == 0)
                {
                    if (sysOauth2 == null)
                    {
                        sysOauth2 = new SysOauth2 { Code = "1001DORDARELXiaoDu", RedirectUri = "https://dueros.baidu.com/business/oauth/v2/token", Account = "system" };
                    }
                    sysOauth2.AccessToken = result.data.access_token;
                    sysOauth2.RefreshToken = result.data.refresh_token;
                    sysOauth2.ExpiresIn = result.data.expires_in;
                    // The deadline from the reply is stored in CreatedDate and checked again on
                    // the next call.
                    sysOauth2.CreatedDate = TimeHelper.ToDateTime(result.data.deadline);
                    this.SaveOrUpdate(sysOauth2);
                    return sysOauth2.AccessToken;
                }
                else
                {
                    return "";
                }
            }
            return sysOauth2.AccessToken;
        }
    }
}
