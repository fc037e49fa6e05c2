/*
 * Triggers an event on a SkyWorth TV service by posting room, event number and auth code to
 * api/skyworth under a base URL from the SkyWorthUrl setting, with a local fallback. Before
 * sending, it publishes a request record to the Redis InvokeHttpInterface channel. When the
 * asynchronous response arrives, it publishes a second record with the response body on the same
 * channel. Invoke returns before the answer comes back.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using Common;
using log4net;
using CommonEntity;

namespace CommonEntity
{
    public class SkyWorth
    {
        /// <summary>
        /// The ?? fallback applies only when the setting is absent, since AppSettings returns null
        /// for a missing key.
        /// </summary>
        private static readonly string BaseUrl = System.Configuration.ConfigurationManager.AppSettings["SkyWorthUrl"] ?? "http://localhost:9000/";
        private static ILog logger = LogManager.GetLogger(typeof(SkyWorth));
        public static void Invoke(string hotelcode, string roomnum, string authCode, int cmd_no)
        {
            try
            {
                // The "N" format gives 32 hex digits with no dashes; the id appears only in the
                // request log record, not in the HTTP request.
                string requestId = Guid.NewGuid().ToString("N");
                string requestTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                Dictionary<string, string> log_dic = new Dictionary<string, string>();
                log_dic.Add("HotelCode", hotelcode);
                log_dic.Add("RoomNumber", roomnum);
                log_dic.Add("RequestId", requestId);
                Dictionary<string, string> requestcmd = new Dictionary<string, string>();
                requestcmd.Add("room", roomnum);
                requestcmd.Add("event", cmd_no.ToString());
                requestcmd.Add("authCode", authCode);
                string requestcmdjson = Newtonsoft.Json.JsonConvert.SerializeObject(requestcmd);
                log_dic.Add("RequestCmd", requestcmdjson);
                log_dic.Add("RequestTime", requestTime);
                RestClient client = new RestClient(BaseUrl);
                RestRequest request = new RestRequest("api/skyworth", Method.POST);
                request.AddParameter("room", roomnum);
                request.AddParameter("event", cmd_no);
                request.AddParameter("authCode", authCode);
                logger.Error("调用子创维电视：数据为：" + authCode + " RoomNUM" + roomnum);
                // Request record: hotel, room, trigger time and the serialized log_dic as
                // RequestData, tagged as a SkyWorth call.
                Interface3Log interface3logdata = new Interface3Log();
                interface3logdata.HotelCode = hotelcode;
                interface3logdata.RoomNumber = roomnum;
                interface3logdata.TriggerTime = DateTime.Now;
                interface3logdata.ActionData = new HttpActionData() { RequestData = Newtonsoft.Json.JsonConvert.SerializeObject(log_dic) };
                interface3logdata.CommandType = ChangLiangValue.SkyWorth;
                string redisdata = Newtonsoft.Json.JsonConvert.SerializeObject(interface3logdata);
                CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, redisdata);
                // The callback runs later on another thread, outside the surrounding try, so
                // exceptions inside it are not caught by the catch below.
                client.ExecuteAsync(request, QQQ =>
                {
                    System.Net.HttpStatusCode statusCode = QQQ.StatusCode;
                    string ReturnContent = QQQ.Content;
                    logger.Error("调用创维电视,结果为：" + ReturnContent);
                    // The response record has no RequestId, so it can be matched to its request
                    // only by hotel, room and time.
                    Interface3Log interface3logdata2 = new Interface3Log();
                    interface3logdata2.HotelCode = hotelcode;
                    interface3logdata2.RoomNumber = roomnum;
                    interface3logdata2.TriggerTime = DateTime.Now;
                    interface3logdata2.ActionData = new HttpActionData() { ResponseData = ReturnContent };
                    interface3logdata2.CommandType = ChangLiangValue.SkyWorth;
                    string redisdata2 = Newtonsoft.Json.JsonConvert.SerializeObject(interface3logdata2);
                    CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, redisdata2);
                });
            }
            catch (Exception ex)
            {
                logger.Error("创维电视前台叫出问题了：" + ex.Message);
            }
        }
    }
}
