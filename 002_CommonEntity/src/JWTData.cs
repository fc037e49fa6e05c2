namespace CommonEntity
{
    /// <summary>
    /// Claim set encoded into both tokens by SignKeyCommon; exp is a numeric timestamp while nbf
    /// and iat hold formatted date strings.
    /// </summary>
    public class JWTData
    {
        public string sub { get; set; }//sub (subject)：主题

        /// <summary>
        /// 令牌的发布者
        /// </summary>
        public string iss { get; set; }

        /// <summary>
        /// exp (expiration time)：令牌过期时间
        /// </summary>
        public long exp { get; set; }

        /// <summary>
        /// 接收方
        /// </summary>
        public string aud { get; set; }

        /// <summary>
        /// nbf (Not Before)：某个时间点后才能访问 这里是生成的时间+3分钟
        /// </summary>
        public string nbf { get; set; }

        /// <summary>
        /// iat (issued at)：token创建时间
        /// </summary>
        public string iat { get; set; }

        /// <summary>
        /// jwt的唯一身份标识
        /// </summary>
        public string jti { get; set; }

        /// <summary>
        /// Custom claim carrying the login name, returned to callers through TokenValidate's data
        /// output.
        /// </summary>
        public string username { get; set; }
    }

}
