/*
 * Defines the generic reply envelope and a token pair, and issues and checks HS256 JWTs.
 * GetTokenData signs one payload as the access token, then changes its audience and id and signs
 * it again as the refresh token. TokenValidate decodes a token with the same key and reports the
 * outcome through its return value and out parameters.
 */
using System;
using System.Data;
using Newtonsoft.Json;

namespace CommonEntity
{
    /// <summary>
    /// 返回信息实体类
    /// </summary>
    public class ReturnInfo
    {
        public int code { get; set; }

        public string msg { get; set; }
        /// <summary>
        /// Typed as object so any payload fits; GetTokenData puts a TokenData here, which callers
        /// must cast or read back from JSON.
        /// </summary>
        public object data { get; set; }
    }

    /// <summary>
    /// TOKEN返回信息
    /// </summary>
    public class TokenData
    {
        public string accessToken { get; set; }

        public string refreshToken { get; set; }
    }

    /// <summary>
    /// 签名
    /// </summary>
    public class SignKeyCommon
    {
        /// <summary>
        /// Signing and verifying both read this one value, so changing it makes every token issued
        /// earlier fail to verify.
        /// </summary>
        public readonly static string TeltaFen_JWTKey = "JWT_SECRET_KEY_PLACEHOLDER";

        public static ReturnInfo GetTokenData(string username)
        {
            //果access_token过期后要使用刷新token


            DateTime date110 = DateTime.Now.AddMonths(6);
            string nowdata = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            // Expiry is six months after issue; TokenValidate turns the stamp back into a DateTime
            // with GetCurrentDateTime.
            long time = Common.Tools.GetCurrentTimeStamp(date110);
            JWTData jwtdata = new JWTData();
            jwtdata.sub = "创维电视登录";
            jwtdata.exp = time;
            jwtdata.aud = "创维电视accesstoken";
            jwtdata.nbf = DateTime.Now.AddMinutes(3).ToString("yyyy-MM-dd HH:mm:ss.fff");
            jwtdata.iat = nowdata;
            jwtdata.jti = Guid.NewGuid().ToString("N");
            jwtdata.username = username;

            var secretKey = System.Text.Encoding.UTF8.GetBytes(SignKeyCommon.TeltaFen_JWTKey);

            string resold = Jose.JWT.Encode(jwtdata, secretKey, Jose.JwsAlgorithm.HS256);


            // Encode has already turned the payload into the resold string, so changing this same
            // object affects only the refresh token, which keeps the same sub, exp, nbf, iat and
            // username.
            jwtdata.aud = "创维电视refresh_token";
            jwtdata.jti = Guid.NewGuid().ToString("N");
            var secretKey1 = System.Text.Encoding.UTF8.GetBytes(SignKeyCommon.TeltaFen_JWTKey);

            string redata = Jose.JWT.Encode(jwtdata, secretKey1, Jose.JwsAlgorithm.HS256);

            ReturnInfo returnInfo = new ReturnInfo()
            {
                code = 200,
                msg = "登录成功",
                data = new TokenData() { accessToken = resold, refreshToken = redata }
            };

            return returnInfo;
        }

        /// <summary>
        /// 验证Token
        /// </summary>
        /// <param name="retoken"></param>
        /// <returns></returns>
        public static bool TokenValidate(string retoken,out JWTData data,out int code,out string msg)
        {
            // On success code stays 200 and msg stays "sucess"; on any failure data remains this
            // empty instance, not null.
            data = new JWTData();

            bool isOk = false;

            code = 200;

            msg = "sucess";

            var secretKey = System.Text.Encoding.UTF8.GetBytes(SignKeyCommon.TeltaFen_JWTKey);

            // Only exp is compared after decoding. aud, nbf and jti are not read, so an access
            // token and a refresh token are treated alike. A malformed or wrongly signed token
            // leaves jwtdata null.
            JWTData jwtdata = null;
            try
            {
                jwtdata = Jose.JWT.Decode<JWTData>(retoken, secretKey, Jose.JwsAlgorithm.HS256);
            }
            catch (Exception)
            {
            }

            if (jwtdata != null)
            {
                DateTime date = 
                    Common.Tools.GetCurrentDateTime(jwtdata.exp);

                string username = jwtdata.username;

                // Now must be strictly earlier, so a token whose exp converts to exactly the
                // current time counts as expired.
                if (date > DateTime.Now)
                {
                    isOk = true;
                    data = jwtdata;
                }
                else
                {
                    isOk = false;
                    code = (int)EnumInfo.super_token_timeout;
                    msg = "Token值已经过期";
                }
            }
            else
            {
                isOk = false;
                code = (int)EnumInfo.super_token_error;
                msg = "非法token";
            }

            return isOk;
        }
    }
}
