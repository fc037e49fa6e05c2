/*
 * Calls partner HTTP services: the XiaoDu token, webhook and device-control calls, TianMao
 * actions, MelmeRix reports and IPTV sentences. Every call builds a RestRequest and hands it to
 * Http.Post, which runs it against a base URL from appSettings or from the caller. Http.Post
 * returns the body, or null after logging. Only the token call reads the body; the token it
 * carries is what the webhook and control calls send as Bearer. The DTO classes are sent as JSON
 * with their property names as they stand, so those names are wire names.
 */
using log4net;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Configuration;

namespace Common
{
    /// <summary>
    /// Baidu DuerOS (小度) hotel API at appSettings xiaodu_url, with the client id and secret of
    /// xiaodu_client_id / xiaodu_client_secret.
    /// </summary>
    public static class XiaoDuOperation
    {
        private static ILog logger = LogManager.GetLogger(typeof(XiaoDuOperation));

        /// <summary>
        /// Returns null when the call fails.
        /// </summary>
        public static XiaoDuError GetXiaoDuAccessToken()
        {
            // client_credentials grant. With POST and no body set, these parameters go in the
            // request as form-encoded fields.
            var request = new RestRequest("oauth/v2/token", Method.POST);
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("client_id", ConfigurationManager.AppSettings["xiaodu_client_id"]);
            request.AddParameter("client_secret", ConfigurationManager.AppSettings["xiaodu_client_secret"]);
            string content = Http.Post(ConfigurationManager.AppSettings["xiaodu_url"], request, logger);
            // A failed call gives null without deserializing, which is distinct from an answer
            // whose errno is not 0.
            return content == null ? null : JsonConvert.DeserializeObject<XiaoDuError>(content);
        }

        /// <summary>
        /// Has device cuid speak the text.
        /// </summary>
        public static void UploadWebhook(string token, string cuid, string speech, string hotelCode, string roomNumber)
        {
            // The anonymous object's property names become the JSON field names (cuid, speech,
            // hotelCode, roomNumber), so renaming a parameter changes what is sent.
            Send(token, "webhook", new { cuid, speech, hotelCode, roomNumber });
        }

        public static void PostWebRequestToXiaoDu(string token, string cuid, XiaoDuParamJson param, string hotelCode, string roomNumber)
        {
            // Of param, only method is sent. param.method is read here, outside Http.Post's try,
            // so a null param throws to the caller.
            Send(token, "device/control", new { cuid, param.method, hotelCode, roomNumber });
        }

        /// <summary>
        /// resource is relative to xiaodu_url, and the response body is discarded, so a failure
        /// shows only in the log.
        /// </summary>
        private static void Send(string token, string resource, object body)
        {
            var request = new RestRequest(resource, Method.POST);
            // A null token still sends the header, as "Bearer " with nothing after it.
            request.AddHeader("Authorization", "Bearer " + token);
            request.AddJsonBody(body);
            Http.Post(ConfigurationManager.AppSettings["xiaodu_url"], request, logger);
        }
    }

    public class XiaoDuParamJson
    {
        public string method { get; set; }
    }

    /// <summary>
    /// Answer of the token call: errno 0 means success.
    /// </summary>
    public class XiaoDuError
    {
        public int errno { get; set; }

        public XiaoDuToken data { get; set; }
    }

    public class XiaoDuToken
    {
        public string access_token { get; set; }

        public string refresh_token { get; set; }

        public int expires_in { get; set; }

        /// <summary>
        /// Unix seconds.
        /// </summary>
        public long deadline { get; set; }
    }

    /// <summary>
    /// AliGenie (天猫精灵) hotel API at appSettings tianmao_url.
    /// </summary>
    public static class TianMaoOperation
    {
        private static ILog logger = LogManager.GetLogger(typeof(TianMaoOperation));

        /// <summary>
        /// POSTs the JSON postData to the API's action (e.g. PushWelcome, CheckoutWithAK).
        /// </summary>
        public static void PostWebRequestToTianMao(string action, string postData, string hotelCode, string roomNumber)
        {
            // action is appended to tianmao_url as the resource.
            var request = new RestRequest(action, Method.POST);
            // With ParameterType.RequestBody the parameter name is the content type, so postData
            // goes out unchanged as an application/json body.
            request.AddParameter("application/json", postData, ParameterType.RequestBody);
            Http.Post(ConfigurationManager.AppSettings["tianmao_url"], request, logger);
        }
    }

    /// <summary>
    /// Generic holder whose serialized field names are playCUID, custCUID and text; the constructor
    /// sets all three.
    /// </summary>
    public class TianMaoPushData<T1, T2, T3>
    {
        public TianMaoPushData(T1 playCUID, T2 custCUID, T3 text)
        {
            this.playCUID = playCUID;
            this.custCUID = custCUID;
            this.text = text;
        }

        public T1 playCUID { get; set; }

        public T2 custCUID { get; set; }

        public T3 text { get; set; }
    }

    /// <summary>
    /// The same holder with only playCUID and custCUID.
    /// </summary>
    public class TianMaoCheckoutData<T1, T2>
    {
        public TianMaoCheckoutData(T1 playCUID, T2 custCUID)
        {
            this.playCUID = playCUID;
            this.custCUID = custCUID;
        }

        public T1 playCUID { get; set; }

        public T2 custCUID { get; set; }
    }

    /// <summary>
    /// Pushes device state and faults to the hotel's own URL (玄竹).
    /// </summary>
    public static class MelmeRixOperation
    {
        private static ILog logger = LogManager.GetLogger(typeof(MelmeRixOperation));

        public static void ReportService(string url, MelmeRixResponse data)
        {
            // No resource is given, so the request goes to url itself.
            var request = new RestRequest(Method.POST);
            request.AddJsonBody(data);
            Http.Post(url, request, logger);
        }
    }

    /// <summary>
    /// The int fields default to 0, so any field left unset is sent as 0 rather than omitted.
    /// </summary>
    public class MelmeRixResponse
    {
        public string code { get; set; }
        public string roomNumber { get; set; }
        public string address { get; set; }
        public string name { get; set; }
        public int status { get; set; }
        public int brightness { get; set; }
        public int currentTemp { get; set; }
        public int settingTemp { get; set; }
        public int mode { get; set; }
        public int fanSpeed { get; set; }
        public int valve { get; set; }
        public int faultType { get; set; }
        public int faultData { get; set; }
    }

    /// <summary>
    /// 网关专用: published on "redis-action-data".
    /// </summary>
    public class NewRoomStatusPush
    {
        public string code { get; set; }
        public string hostnumber { get; set; }
        public string roomNumber { get; set; }
        public string address { get; set; }
        public string name { get; set; }
        public int status { get; set; }
        public int brightness { get; set; }
        public int currentTemp { get; set; }
        public int settingTemp { get; set; }
        public int mode { get; set; }
        public int fanSpeed { get; set; }
        public int valve { get; set; }
        public long createtime { get; set; }
    }

    /// <summary>
    /// Pushes a sentence the RCU reported to the hotel's IPTV system.
    /// </summary>
    public static class TVOperation
    {
        private static ILog logger = LogManager.GetLogger(typeof(TVOperation));

        public static void ReportIPTV(string token, string url, string hotelCode, string roomNumber, string sentence)
        {
            var request = new RestRequest(Method.POST);
            // A null token is sent as an empty header value rather than being left out.
            request.AddHeader("token", token ?? "");
            // hotelCode is sent under the name code; roomNumber and sentence keep their names.
            request.AddJsonBody(new { code = hotelCode, roomNumber, sentence });
            Http.Post(url, request, logger);
        }
    }

    /// <summary>
    /// Shared by every partner call in this namespace, so its logging and null-on-failure rule hold
    /// for all of them.
    /// </summary>
    internal static class Http
    {
        /// <summary>
        /// Executes the request against baseUrl; returns the body, or null (logged) on failure.
        /// </summary>
        public static string Post(string baseUrl, IRestRequest request, ILog logger)
        {
            try
            {
                // A new RestClient on each call, so every call can target a different base URL.
                IRestResponse response = new RestClient(baseUrl).Execute(request);
                // IsSuccessful holds only for a completed response with a 2xx status.
                if (response.IsSuccessful)
                    return response.Content;
                // RestSharp reports transport errors in the response rather than by throwing, so a
                // timed-out call logs status 0 with its error message.
                logger.Error(baseUrl + request.Resource + " 调用失败:" + (int)response.StatusCode + " " + response.ErrorMessage);
            }
            catch (Exception ex)
            {
                // Covers exceptions thrown before or during execution, such as a baseUrl that is
                // not a valid URI.
                logger.Error(baseUrl + request.Resource + " 调用失败", ex);
            }
            // Both failure paths end here with null.
            return null;
        }
    }
}
