/*
 * OAuth 2 grant for an account: code, redirect URI, access and refresh tokens, ExpiresIn and
 * CreatedDate. The expiry moment itself is not stored, only these two parts.
 */
using System;

namespace Domain
{
    public class SysOauth2
    {
        public virtual int ID { get; set; }
        public virtual string Code { get; set; }
        public virtual string RedirectUri { get; set; }
        public virtual string Account { get; set; }
        public virtual string AccessToken { get; set; }
        public virtual string RefreshToken { get; set; }
        public virtual int ExpiresIn { get; set; }
        public virtual DateTime CreatedDate { get; set; }
    }
}
