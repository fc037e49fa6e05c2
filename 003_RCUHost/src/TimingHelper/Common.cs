/*
 * Publishes monitor log records to an HTTP endpoint whose URL and topic come from the application
 * config. SendLog packs one received packet's host, address and data details into a MonitorLog. It
 * serializes the record to JSON and posts it as form fields without waiting for the result.
 */
using Common;
using CommonEntity;
using log4net;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Configuration;

namespace RCUHost.TimingHelper
{
    public class Common
    {
        private static ILog logger = LogManager.GetLogger(typeof(Common));
        /// <summary>
        /// Read once when the class is first used. A missing key yields null, and later config
        /// changes have no effect in a running process.
        /// </summary>
        public static readonly string debug_log_report_url = ConfigurationManager.AppSettings["debug_log_report_url"];
        public static readonly string debug_log_report_mqtt_topic = ConfigurationManager.AppSettings["debug_log_report_mqtt_topic"];

        /// <summary>
        /// 上传监控日志
        /// </summary>
        public static void SendLog(string MyCommandType, long hotel_code,int host_id, string roomnumber, string hostnumber, string WWW_IP, int WWW_Port, string lan_ip, int lan_port, string mac, string dataHex) {
            // Local time with millisecond precision, finer than the seconds used for TFTP records.
            string time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            // SendOrReceive is fixed to Receive, so every record from this method is marked as
            // inbound.
            var item = new MonitorLog
            {
                HotelCode = hotel_code,
                HostID = host_id,
                HostNumber = hostnumber,
                RoomNo = roomnumber,
                LanIP = lan_ip,
                LanPort = lan_port,
                WWW_IP = WWW_IP,
                WWW_Port = WWW_Port,
                MAC = mac,
                SendOrReceive = "Receive",
                CommandType = MyCommandType,
                Data = dataHex,
                CreateTime = time,
            };
            string payload = JsonConvert.SerializeObject(item);

            //使用 rest sharp 创建请求
            RestClient client = new RestClient(debug_log_report_url);
            RestRequest request = new RestRequest("/", Method.POST);
            request.AddParameter("topic", debug_log_report_mqtt_topic);
            request.AddParameter("payload", payload);
            // Posts the topic and payload as parameters. The empty callback discards the response,
            // so delivery failures are not seen here.
            client.ExecuteAsync(request, response => {});
        }
    }
}
