/*
 * Triggers scenes on TCL TVs over HTTP using an OAuth token kept in Redis. GetTCLTV_Token fetches
 * the token with the app id and secret from app settings and caches it. SendData reads that cached
 * token and posts a scene trigger with it as a bearer header. Around the call it publishes a
 * request record and then a response record to the InvokeHttpInterface channel. On a cache miss,
 * SendData fetches a token once and calls itself again. Both HTTP calls are synchronous, so
 * callers block for the round trips.
 */
using System;
using System.Collections.Generic;
using log4net;
using RestSharp;
using Newtonsoft.Json;
using Common;
using System.Configuration;
using CommonEntity;
namespace CommonEntity
{
    public class TCLCommon
    {
        /// <summary>
        /// All three settings are read once, when the type is first used, and stay public and
        /// mutable afterwards.
        /// </summary>
        public static string TCLLoginUrl = ConfigurationManager.AppSettings["TCLLoginUrl"];
        public static string TCLAppId = ConfigurationManager.AppSettings["TCLAppId"];
        public static string TCLAppSecret = ConfigurationManager.AppSettings["TCLAppSecret"];
        private static ILog logger = LogManager.GetLogger(typeof(TCLCommon));
        /// <summary>
        /// 获取TCL的OAuth Token
        /// </summary>
        public static void GetTCLTV_Token()
        {
            try
            {
                RestClient client = new RestClient(TCLLoginUrl);
                RestRequest request = new RestRequest("oauth/token", Method.GET);
                request.AddParameter("app_id", TCLAppId);
                request.AddParameter("app_secret", TCLAppSecret);
                // The app id and secret go as query parameters on a GET to oauth/token under
                // TCLLoginUrl.
                var r = client.Execute(request);
                string RestContent = r.Content;
                TCLToken Model_TCL = JsonConvert.DeserializeObject<TCLToken>(RestContent);
                string TCLCache = CacheKey.TCLToken;
                // The whole TCLToken envelope is cached in partition 1 under CacheKey.TCLToken.
                // SendData reads the same key and partition, so both must change together.
                // An error answer carries no data and is not cached, so the next send fetches again.
                if (Model_TCL != null && Model_TCL.data != null)
                {
                    CSRedisCacheHelper.Set_Partition(TCLCache, Model_TCL, 1);
                }
            }
            catch (Exception ex)
            {
                logger.Error("TCL Token Error" + ex.Message);
            }
        }
        /// <summary>
        /// count guards the single retry: callers pass 0 (the default), and the retry passes a
        /// non-zero value so a second miss stops. Errors are logged, not thrown, and nothing is
        /// returned.
        /// </summary>
        public static void SendData(string hotelcode, string roomnum, string CUID, string skillid, string sceneCode, int count = 0)
        {
            try
            {

                // requestId and requestTime appear only in the logged request record, not in what
                // TCL receives.
                string requestId = Guid.NewGuid().ToString("N");
                string requestTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                Dictionary<string, string> log_dic = new Dictionary<string, string>();
                log_dic.Add("Step", "1");
                log_dic.Add("HotelCode", hotelcode);
                log_dic.Add("RoomNumber", roomnum);
                log_dic.Add("RequestTime", requestTime);
                log_dic.Add("CmdType", sceneCode);
                log_dic.Add("RequestId", requestId);
                //TCL 客房播报

                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // This dictionary only feeds the logged RequestCmd, with the cuid actually sent.
                dictionary.Add("cuid", CUID);
                dictionary.Add("sceneCode", sceneCode);
                dictionary.Add("botId", skillid);
                logger.Error("TCL send data");
                string TCLCache = CacheKey.TCLToken;
                // Reads from the same key and partition that GetTCLTV_Token writes; null means
                // nothing is cached.
                TCLToken model = CSRedisCacheHelper.Get_Partition<TCLToken>(TCLCache, 1);
                if (model != null)
                {
                    logger.Equals("TCL Token是" + model.data.access_token);
                    // The token is added only to the logged dictionary; the HTTP body built below
                    // omits it and sends it as a header.
                    dictionary.Add("token", model.data.access_token);
                    string requestdata = Newtonsoft.Json.JsonConvert.SerializeObject(dictionary);
                    log_dic.Add("RequestCmd", requestdata);
                    Interface3Log interface3logdata = new Interface3Log();
                    interface3logdata.HotelCode = hotelcode;
                    interface3logdata.RoomNumber = roomnum;
                    interface3logdata.TriggerTime = DateTime.Now;
                    interface3logdata.ActionData = new HttpActionData() { RequestData = Newtonsoft.Json.JsonConvert.SerializeObject(log_dic) };
                    interface3logdata.CommandType = ChangLiangValue.TCL;
                    string redisdata3 = Newtonsoft.Json.JsonConvert.SerializeObject(interface3logdata);
                    CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, redisdata3);
                    // Scene triggers use the same base URL as the token request.
                    var client = new RestClient(TCLLoginUrl);
                    RestRequest request = new RestRequest("open/countercontrol/scene_trigger", Method.POST);
                    request.AddHeader("Authorization", "Bearer " + model.data.access_token);
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("cuid", CUID);
                    dic.Add("sceneCode", sceneCode);
                    dic.Add("botId", skillid);
                    // The JSON body carries only cuid, sceneCode and botId.
                    request.AddJsonBody(dic);
                    // Execute blocks until TCL answers; the response body is logged and published
                    // whatever the status code.
                    var response = client.Execute(request);
                    var content = response.Content;
                    logger.Error("TCL 电视触发了 情景。返回数据为：" + content);
                    Interface3Log interface3logdata2 = new Interface3Log();
                    interface3logdata2.HotelCode = hotelcode;
                    interface3logdata2.RoomNumber = roomnum;
                    interface3logdata2.TriggerTime = DateTime.Now;
                    interface3logdata2.ActionData = new HttpActionData() { ResponseData = content };
                    interface3logdata2.CommandType = ChangLiangValue.TCL;
                    string redisdata7 = Newtonsoft.Json.JsonConvert.SerializeObject(interface3logdata2);
                    CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, redisdata7);
                }
                else
                {
                    logger.Error("TCL Token 为空");
                    // Trace: first call with count 0 misses, fetches a token, count becomes 1, and
                    // count++ passes 1 to the retry; that call, on another miss, sees 1 and only
                    // logs.
                    if (count == 0)
                    {
                        GetTCLTV_Token();
                        count++;
                        SendData(hotelcode, roomnum, CUID, skillid, sceneCode, count++);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("TCL SenData" + ex.Message);
            }
        }
    }
}
