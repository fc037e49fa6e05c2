/*
 * WebAPI_DataSend serializes any object to JSON and posts it, with a topic, as the "topic" and
 * "payload" parameters to the URL in the debug_log_report_url app setting.
 */
using System;
using RestSharp;
using Common;
using log4net;

namespace CommonEntity
{
    public class LogRecorrd
    {
        public static void WebAPI_DataSend<T>(T t, string topic)
        {
            try
            {
                string json_data = Newtonsoft.Json.JsonConvert.SerializeObject(t);
                // LogReportUrl is read once, when the type is first used; changing the setting
                // later has no effect until restart.
                RestClient client = new RestClient(LogReportUrl);
                RestRequest r = new RestRequest("/", Method.POST);
                r.AddParameter("topic", topic);
                r.AddParameter("payload", json_data);
                // The response callback is empty, so the call returns at once and server errors go
                // unnoticed; only exceptions thrown before dispatch are caught and logged.
                client.ExecuteAsync(r, response =>
                {

                });
            }
            catch (Exception ex)
            {
                logger.Error("SendMQTTData: " + ex.Message);
            }
        }
        private static ILog logger = LogManager.GetLogger(typeof(LogRecorrd));
        public static readonly string LogReportUrl = System.Configuration.ConfigurationManager.AppSettings["debug_log_report_url"];

    }
}
