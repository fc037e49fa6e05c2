/*
 * Defines data shapes for a login reply and for a job request and its reply, and lets User act as
 * its own comparer so that users match by username alone.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ConsoleApplication1
{
    /// <summary>
    /// Because User derives from EqualityComparer&lt;User&gt;, an instance can be passed wherever
    /// IEqualityComparer&lt;User&gt; is expected, such as to a HashSet or to Distinct; password and
    /// oauth_id are ignored.
    /// </summary>
    public class User : EqualityComparer<User>
    {
        public string username { get; set; }
        public string password { get; set; }
        public int oauth_id { get; set; }
        public override bool Equals(User x, User y)
        {
            // Ordinal, case-sensitive comparison; a null x or a null x.username throws
            // NullReferenceException.
            if (x.username.Equals(y.username))
            {
                return true;
            }
            else
                return false;
        }
        public override int GetHashCode(User obj)
        {
            // Hashing only username keeps this consistent with Equals, so equal users share a
            // hash; a null obj or username throws.
            return obj.username.GetHashCode();
        }
    }
    public class FCS_ReturnInfo
    {
        public int success { get; set; }
        public FCS_ReturnData data { set; get; }
    }
    public class FCS_JobResponse
    {
        public int success { get; set; }
        public bool data { set; get; }
        /// <summary>
        /// Each entry pairs a code with its list of parameters.
        /// </summary>
        public List<FCSJobResponseData> rmsg { set; get; }
    }
    public class FCSJobResponseData
    {
        public string code { set; get; }
        public List<string> param { set; get; }
    }
    public class FCS_ReturnData
    {
        public bool is_authenticated { get; set; }
        public string access_token { set; get; }
        public string refresh_token { set; get; }
        public bool show_password_expire { set; get; }
        public string password_expired_date { set; get; }
        public bool password_expired { set; get; }
        public bool valid_license_access { set; get; }
        public bool require_reset { set; get; }
        public string property_config { set; get; }
        public string show_pp { set; get; }
        public int oauth_id { set; get; }
        public bool is_ip_valid { set; get; }
        public bool is_support_aliyun { set; get; }
    }
    public class FCS_JobRequest
    {
        public List<string> location_uuid { get; set; } 
        /// <summary>
        /// Each item pairs an item_uuid with a requested quantity.
        /// </summary>
        public List<FCS_service_items> service_items { get; set; } 
        public string remark { get; set; } 
        public string assigned_to { get; set; } 
        public int user_type { get; set; } 
    }
    public class FCS_service_items
    {
        public string item_uuid { set; get; }
        public int quantity { set; get; }
    }
}
