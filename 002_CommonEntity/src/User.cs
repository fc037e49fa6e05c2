namespace CommonEntity
{
    /// <summary>
    /// Login payload: a user name and password plus the client id in oauth_id.
    /// </summary>
    public class User
    {
        public string username { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// 客户端
        /// </summary>
        public int oauth_id { get; set; }
    }
}
