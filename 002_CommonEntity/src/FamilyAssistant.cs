/*
 * Talks to a remote job service over REST. It logs in to get a token cached in Redis, creates
 * service jobs for a room location and cancels jobs by order id. FCS_PushData and
 * FCS_CancelOrderJob are the entry points: each reads the token from Redis partition 1 under
 * CacheKey.FCSToken, calls Login when it is absent, then passes the token to JobRequest or
 * JobCancelRequest. Requests, and the responses these methods handle, are each wrapped in an
 * Interface3Log and published on the CacheKey.InvokeHttpInterface channel. JobRequest sends
 * asynchronously and retries once after a fresh login when the reply carries an error field;
 * created Clean jobs are recorded in Redis.
 */
using Common;
using Domain;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Timers;

namespace CommonEntity
{
    /// <summary>
    /// Job number, status colour and job UUID of one returned job row.
    /// </summary>
    public class FCS_R_DataItem
    {
        public string  job_no { get; set; }
        public string  job_status_colour { get; set; }
        public string  job_uuid { get; set; }
    }

    /// <summary>
    /// A message code together with its list of parameter strings.
    /// </summary>
    public class RMSG
    {
        public string code { get; set; }
        public List<string> param { get; set; }
    }

    /// <summary>
    /// 查询条件
    /// </summary>
    public class QueryFCSOrder
    {
        /// <summary>
        /// A filter string paired with a single column filter.
        /// </summary>
        public string filter { get; set; }
        public OrderQueryItem column_filter { get; set; }
    }

    /// <summary>
    /// 子条件
    /// </summary>
    public class OrderQueryItem
    {
        /// <summary>
        /// One field name with a list of values for it.
        /// </summary>
        public string  field { get; set; }
        public List<string>  value { get; set; }
    }

    /// <summary>
    /// success is a string rather than a bool, so it keeps whatever text form the reply gives; each
    /// data row is a map from field name to value, and rmsg stays untyped.
    /// </summary>
    public class QueryOrderResponse
    {
        public string success { get; set; }
        public List<Dictionary<string, string>>  data { get; set; }
        public object[]  rmsg { get; set; }
    }

    /// <summary>
    /// Static helpers only, with no instance state, so calls share state solely through Redis and
    /// the process-wide ServicePointManager setting.
    /// </summary>
    public class RR
    {

        /// <summary>
        /// Shared logger; the methods below write both failures and routine traces at Error level.
        /// </summary>
        private static ILog logger = log4net.LogManager.GetLogger(typeof(RR));

        /// <summary>
        /// Sets the process-wide ServicePointManager.SecurityProtocol before each client is built,
        /// so every HTTPS connection in the process, not only these calls, uses this protocol set.
        /// </summary>
        private static void SSLXieYi()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | (SecurityProtocolType)12288;

        }

        /// <summary>
        /// Posts the user name and password to /api/security/authenticate. On a 200 or 201 reply
        /// whose body parses with a non-null data part, it stores the parsed FCS_ReturnInfo in
        /// Redis partition 1 under CacheKey.FCSToken, where callers read access_token. It returns
        /// nothing: any failure, including a non-success status, leaves the cache untouched, and
        /// callers learn the outcome only by reading the cache back. Exceptions are logged and
        /// swallowed.
        /// </summary>
        public static void Login(string FCSLoginUrl, string FCSLoginUserName, string FCSLoginPassWord, string HotelCode, string RoomNum)
        {
            try
            {
                SSLXieYi();
                var client = new RestClient(FCSLoginUrl);
                var request = new RestRequest("/api/security/authenticate", Method.POST);
                Dictionary<string, string> displayDic = new Dictionary<string, string>();
                User displayModel = new User();
                displayModel.username = FCSLoginUserName;
                displayModel.password = FCSLoginPassWord;
                displayModel.oauth_id = 1; //固定
                request.AddJsonBody(displayModel);

                Interface3Log log = new Interface3Log();
                log.HotelCode = HotelCode;
                log.RoomNumber = RoomNum;
                log.TriggerTime = DateTime.Now;
                log.ActionData = new HttpActionData { RequestData = JsonConvert.SerializeObject(displayDic) };
                log.CommandType = ChangLiangValue.CommandType_FCS;
                string xmlString = JsonConvert.SerializeObject(log);
                // The request log is published before the call is made, so it appears even when
                // the call then throws.
                Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, xmlString);

                // Synchronous, unlike the job calls, so the token is already in Redis when Login
                // returns; FCS_PushData and FCS_CancelOrderJob rely on this when they read the
                // cache right after.
                IRestResponse response = client.Execute(request);

                // Any other status, including a failed connection, falls through with no response
                // log and no cache write.
                if ((response.StatusCode == System.Net.HttpStatusCode.Created) || (response.StatusCode == HttpStatusCode.OK))
                {
                    var jsonContent = response.Content;

                    Interface3Log log1 = new Interface3Log();
                    log1.HotelCode = HotelCode;
                    log1.RoomNumber = RoomNum;
                    log1.TriggerTime = DateTime.Now;
                    log1.ActionData = new HttpActionData { ResponseData = jsonContent };
                    log1.CommandType = ChangLiangValue.CommandType_FCS;
                    string xmlString1 = JsonConvert.SerializeObject(log1);
                    Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, xmlString1);

                    FCS_ReturnInfo returnInfo = JsonConvert.DeserializeObject<FCS_ReturnInfo>(jsonContent);

                    string key = CacheKey.FCSToken;

                    // A reply that parses but has no data is not cached, so whatever token the
                    // cache already held stays in place.
                    if (returnInfo != null && returnInfo.data != null)
                    {
                        CSRedisCacheHelper.Set_Partition<FCS_ReturnInfo>(key, returnInfo, 1);
                    }

                }
            }
            catch(Exception ex)
            {
                logger.Error("FCS Login Error" + ex.Message);
                logger.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// 发送指令进行发送。
        /// </summary>
        /// <param name="AccessToken"></param>
        /// <param name="location_uuid"></param>
        /// <param name="item_uuid"></param>
        /// <param name="FCSLoginUrl"></param>
        /// <param name="UserName"></param>
        /// <param name="PassWord"></param>
        /// <param name="PropertyID"></param>
        public static void JobRequest(string AccessToken, string location_uuid, string item_uuid, string FCSLoginUrl, string UserName, string PassWord, string PropertyID, string code, string roomno, string remarkdata, string itemclass, int count = 0)
        {
            // Builds a job with one service item of quantity 1 at one location, set to auto
            // assignment, and posts it with token and property headers. A missing item UUID ends
            // the call before any logging or network traffic.
            if(string.IsNullOrEmpty(item_uuid))
            {
                return;
            }
            SSLXieYi();

            var client = new RestClient(FCSLoginUrl);
            var request = new RestRequest("/api-secure/job/request", Method.POST);
            FCS_JobRequest displayModel = new FCS_JobRequest();
            displayModel.location_uuid = new List<string> { location_uuid };
            displayModel.service_items =  new List<FCS_service_items>{ new FCS_service_items { item_uuid = item_uuid, quantity =1 } };
            displayModel.remark = remarkdata;
            displayModel.assigned_to = "auto";
            displayModel.user_type = 1;
            displayModel.get_details = true;
            var ss = JsonConvert.SerializeObject(displayModel);
            logger.Error("push data is " + ss);
            request.AddHeader("token", AccessToken);
            request.AddHeader("property", PropertyID);
            // The serialized job goes out as a single parameter named payload, not as a JSON body.
            request.AddParameter("payload", ss);

            Interface3Log log = new Interface3Log();
            log.HotelCode = code;
            log.RoomNumber = roomno;
            log.TriggerTime = DateTime.Now;
            log.ActionData = new HttpActionData { RequestData = JsonConvert.SerializeObject(ss) };
            log.CommandType = ChangLiangValue.CommandType_FCS;
            string xmlString = JsonConvert.SerializeObject(log);
            Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, xmlString);

            // ExecuteAsync returns at once, so JobRequest and its caller finish before the reply
            // arrives. Everything in this callback runs later, and its log and Redis writes may
            // happen after FCS_PushData has already set its trigger counter.
            client.ExecuteAsync(request, QQQ => {

                var statusCode = QQQ.StatusCode;

                var result = QQQ.Content;
                Interface3Log log1 = new Interface3Log();
                log1.HotelCode = code;
                log1.RoomNumber = roomno;
                log1.TriggerTime = DateTime.Now;
                log1.ActionData = new HttpActionData { ResponseData = result };
                log1.CommandType = ChangLiangValue.CommandType_FCS;
                string xmlString6 = JsonConvert.SerializeObject(log1);
                Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, xmlString6);


                logger.Error("PushData 返回值为:" + result);
                logger.Error("PushData Status:" + statusCode);

                // An empty reply body is only logged; no retry or record follows.
                if (string.IsNullOrEmpty(result))
                {

                }
                else
                {
                    try
                    {
                        var json = JObject.Parse(result);
                        // Any top-level error property counts as failure, whatever its value. A
                        // body that is not a JSON object throws and is logged in the catch below.
                        JToken jtoken = json.SelectToken("error");
                        if (null != jtoken)
                        {

                            //返回错误，重新登陆，再推送一次。
                            RR.Login(FCSLoginUrl, UserName, PassWord, code, roomno);
                            FCS_ReturnInfo PP_result = CSRedisCacheHelper.Get_Partition<FCS_ReturnInfo>(CacheKey.FCSToken, 1);
                            // count guards the retry: the first call passes 0 and the retry passes
                            // 1. Example: an error on the first send triggers Login and a resend
                            // with count 1; an error on that resend triggers Login again but no
                            // further send.
                            if (count == 0 && PP_result != null)
                            {
                                RR.JobRequest(PP_result.data.access_token, location_uuid, item_uuid, FCSLoginUrl, UserName, PassWord, PropertyID, code, roomno, remarkdata, itemclass, 1);
                            }
                        }
                        else
                        {
                            //如果是保洁，记录
                            if (itemclass.Equals("Clean"))
                            {
                                logger.Error("写入订单" + result);
                                // Only jobs marked Clean reach this, which FCS_PushData does when
                                // a host number is given. The first data row supplies the job UUID
                                // and job number.
                                FCS_Response response1 = JsonConvert.DeserializeObject<FCS_Response>(result);
                                var dataitem = response1.data.FirstOrDefault();
                                if (dataitem != null)
                                {
                                    var job_uuid = dataitem.job_uuid;
                                    //记录
                                    string infostr = JsonConvert.SerializeObject(new FCS_OrderData
                                    {
                                        OrderUUID = job_uuid,
                                        PropertyID = PropertyID,
                                        ItemType = "Clean",
                                        OrderNo = dataitem.job_no,
                                        ItemUUID = item_uuid,
                                        LocationUUID = location_uuid,
                                        HotelCode = code,
                                        RoomNUMBER = roomno
                                    });
                                    // Writes the full order record, with its location, item and
                                    // room, under the shared CacheKey.FCSOrder key.
                                    CSRedisCacheHelper.HMSet(3, 1440, CacheKey.FCSOrder, new object[] { infostr });
                                    logger.Error("记录入循环:" + job_uuid);

                                    // Maps the location to its latest Clean job UUID; a later
                                    // Clean job at the same location overwrites the mapping.
                                    CSRedisCacheHelper.Set_PartitionWithTime<string>(CacheKey.FCSRoom_Mapping_Order + "_" + location_uuid, job_uuid, 1440, 3);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse and record failures inside the callback end here; they cannot
                        // reach the caller, which has already returned.
                        logger.Error("FCS JobRequest Error: " + ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// 推送FCS数据
        /// </summary>
        /// <param name="Item_UUID"></param>
        public static void FCS_PushData(string Item_UUID, string location_UUID, string PropertyUUID, string LoginUrl, string UserName, string PassWord,string code,string roomno,string remarkdata="",string HOSTNUMBER="")
        {
            // Entry point for creating a job: it makes sure a token exists, then hands off to
            // JobRequest. An empty Item_UUID returns and an empty location_UUID skips everything,
            // both silently. Exceptions are logged and swallowed.
            try
            {
                if (string.IsNullOrEmpty(Item_UUID))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(location_UUID))
                {
                    string key = CacheKey.FCSToken;

                    FCS_ReturnInfo PP_result = CSRedisCacheHelper.Get_Partition<FCS_ReturnInfo>(key, 1);

                    // Only a missing cache entry triggers a login here. An expired token still in
                    // the cache is sent as it is and left to the retry JobRequest makes after an
                    // error reply.
                    if (PP_result == null)
                    {
                        logger.Error("FCS login");
                        //重新登陆，再推送
                        RR.Login(LoginUrl, UserName, PassWord, code, roomno);
                        // Because Login is synchronous, this second read sees its result. If login
                        // failed the value stays null and no job is sent.
                        PP_result = CSRedisCacheHelper.Get_Partition<FCS_ReturnInfo>(key, 1);
                    }
                    if (PP_result != null)
                    {
                        //调用推送

                        logger.Error("FCS push action data");
                        // itemtype decides whether JobRequest records the created job: a host
                        // number marks it Clean, otherwise it stays empty and the job is sent but
                        // not recorded.
                        string itemtype = "";
                        if (!string.IsNullOrEmpty(HOSTNUMBER))
                        {
                            //公寓型 都是保洁工单。
                            itemtype = "Clean";
                        }
                        logger.Error("FCS push action itemclass:"+ itemtype);
                        RR.JobRequest(PP_result.data.access_token, location_UUID, Item_UUID, LoginUrl, UserName, PassWord, PropertyUUID, code, roomno, remarkdata, itemtype);

                        if (!string.IsNullOrEmpty(HOSTNUMBER))
                        {                            
                            // Sets a per-host key to 1 for the three minutes noted below, right
                            // after the send starts and whatever its outcome. The value is set,
                            // not incremented.
                            string cleanKey = CacheKey.CleanFCS_TriggerCount + "_" + HOSTNUMBER;
                            //3分钟数据.
                            CSRedisCacheHelper.Set_PartitionWithTime<int>(cleanKey, 1, 3, 2);
                        }
                    }
                }

            }
            catch (Exception exx)
            {
                logger.Error("FCS PushData Error: " + exx.Message);
            }

        }


        /// <summary>
        /// 发送取消工单指令。
        /// </summary>
        /// <param name="AccessToken"></param>
        /// <param name="FCSLoginUrl"></param>
        /// <param name="PropertyID"></param>
        /// <param name="HotelCode"></param>
        /// <param name="RoomNo"></param>
        /// <param name="OrderId"></param>
        public static void JobCancelRequest(string AccessToken, string FCSLoginUrl, string PropertyID, string HotelCode,string RoomNo , string OrderId)
        {
            // Posts to /job/order/{OrderId}/cancelled with no body, so the order id travels only
            // in the path; for example, OrderId abc gives /job/order/abc/cancelled. An empty
            // OrderId returns before any traffic.
            if (string.IsNullOrEmpty(OrderId))
            {
                return;
            }

            SSLXieYi();

            string format = string.Format("/job/order/{0}/cancelled", OrderId);
            var client = new RestClient(FCSLoginUrl);
            var request = new RestRequest(format, Method.POST);
            var ss = OrderId;
            logger.Error("push data is " + ss);
            request.AddHeader("token", AccessToken);
            request.AddHeader("property", PropertyID);


            Interface3Log log = new Interface3Log();
            log.HotelCode = HotelCode;
            log.RoomNumber = RoomNo;
            log.TriggerTime = DateTime.Now;
            log.ActionData = new HttpActionData { RequestData = OrderId };
            log.CommandType = ChangLiangValue.CommandType_FCS;
            string xmlString = JsonConvert.SerializeObject(log);
            Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, xmlString);

            // The reply is only logged and published. There is no error check, re-login or retry
            // here, unlike JobRequest.
            client.ExecuteAsync(request, QQQ => {

                var statusCode = QQQ.StatusCode;

                var result = QQQ.Content;

                logger.Error("cancel PushData not data is" + result);

                Interface3Log log1 = new Interface3Log();
                log1.HotelCode = HotelCode;
                log1.RoomNumber = RoomNo;
                log1.TriggerTime = DateTime.Now;
                log1.ActionData = new HttpActionData { ResponseData = result };
                log1.CommandType = ChangLiangValue.CommandType_FCS;
                string xmlString1 = JsonConvert.SerializeObject(log1);
                Common.CSRedisCacheHelper.Publish(CacheKey.InvokeHttpInterface, xmlString1);

            });
        }


        /// <summary>
        /// 取消FCS工单
        /// </summary>
        /// <param name="OrderUUID"></param>
        public static void FCS_CancelOrderJob(string location_UUID, string PropertyUUID, string LoginUrl, string UserName, string PassWord, string code, string roomno, string OrderUUID = "")
        {
            // Follows the same steps as FCS_PushData, for cancellation. It returns when OrderUUID
            // is empty and skips when location_UUID is empty, although the location is only
            // checked and never sent. It then loads or refreshes the token and calls
            // JobCancelRequest.
            try
            {
                if (string.IsNullOrEmpty(OrderUUID))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(location_UUID))
                {
                    string key = CacheKey.FCSToken;

                    FCS_ReturnInfo PP_result = CSRedisCacheHelper.Get_Partition<FCS_ReturnInfo>(key, 1);

                    if (PP_result == null)
                    {
                        logger.Error("FCS login");
                        //重新登陆，再推送
                        RR.Login(LoginUrl, UserName, PassWord, code, roomno);
                        PP_result = CSRedisCacheHelper.Get_Partition<FCS_ReturnInfo>(key, 1);
                    }
                    if (PP_result != null)
                    {
                        //调用推送

                        logger.Error("FCS cancel push action data");

                        RR.JobCancelRequest(PP_result.data.access_token, LoginUrl, PropertyUUID, code, roomno,OrderUUID);

                    }
                }

            }
            catch (Exception exx)
            {
                logger.Error("FCS PushData Error: " + exx.Message);
            }

        }


    }
}
