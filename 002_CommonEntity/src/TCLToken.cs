/*
 * TCLToken mirrors the token endpoint's JSON: errno, errmsg and a data object. TCLTokenData holds
 * access_token, expires_in, deadline and refresh_token. In the shown code only access_token is
 * read, as the bearer value in TCLCommon.SendData.
 */
namespace CommonEntity
{
    public class TCLToken
    {
        private int _errno;

        public int errno
        {
            get { return _errno; }
            set { _errno = value; }
        }
        private string _errmsg;

        public string errmsg
        {
            get { return _errmsg; }
            set { _errmsg = value; }
        }
        private TCLTokenData _data;

        /// <summary>
        /// GetTCLTV_Token caches the envelope only when data is non-null, which SendData relies on
        /// when it reads data.access_token.
        /// </summary>
        public TCLTokenData data
        {
            get { return _data; }
            set { _data = value; }
        }

    }
    public class TCLTokenData
    {
        private string _access_token;

        public string access_token
        {
            get { return _access_token; }
            set { _access_token = value; }
        }
        private long _expires_in;

        /// <summary>
        /// expires_in and deadline are longs; nothing shown uses them to expire the cached token.
        /// </summary>
        public long expires_in
        {
            get { return _expires_in; }
            set { _expires_in = value; }
        }
        private long _deadline;

        public long deadline
        {
            get { return _deadline; }
            set { _deadline = value; }
        }
        private string _refresh_token;

        public string refresh_token
        {
            get { return _refresh_token; }
            set { _refresh_token = value; }
        }
    }
}
