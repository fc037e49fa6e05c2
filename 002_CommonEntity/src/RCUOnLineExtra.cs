using Common;
using System;
using System.Collections.Generic;

namespace CommonEntity
{
    /// <summary>
    /// 扩展数据类型
    /// </summary>
    public class RCUOnLineExtra
    {
        /// <summary>
        /// 当前时间
        /// </summary>
        public System.DateTime CurrentDateTime { get; set; }

        /// <summary>
        /// 酒店代码
        /// </summary>
        public string HotelCode { get; set; }
    }


    /// <summary>
    /// 流程信息
    /// </summary>
    public class StepInfo
    {
        /// <summary>
        /// 每包流水号
        /// </summary>
        public long EveryMessageId { get; set; }

        /// <summary>
        /// 流水递增号
        /// </summary>
        public long Monitor_0E_01 { get; set; }

        /// <summary>
        /// HotelCode is a string here and on OnLineUser but a long on NengHao and NengHao4BaoJing.
        /// Copying between them needs a parse that can fail on non-numeric text.
        /// </summary>
        public string HotelCode { get; set; }


        public string HostNumber { get; set; }


        /// <summary>
        /// SendInfo sets only MessageId, Step, StepDescription and TriggerTime. EveryMessageId,
        /// Monitor_0E_01, HotelCode, HostNumber and Content are published in the JSON as null or 0.
        /// </summary>
        public string MessageId{get;set;}


        /// <summary>
        /// 触发时间
        /// </summary>
        public string TriggerTime { get; set; }

        /// <summary>
        /// 步骤
        /// </summary>
        public double Step { get; set; }

        /// <summary>
        /// 步骤说明
        /// </summary>
        public string StepDescription { get; set; }

        /// <summary>
        ///监控的数据包
        /// </summary>
        public byte[] Content { get; set; }
    }


    /// <summary>
    /// 在线用户
    /// </summary>
    public class OnLineUser
    {
        /// <summary>
        /// 账户
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 酒店代码
        /// </summary>
        public string HotelCode { get; set; }

        /// <summary>
        /// 酒店编码
        /// </summary>
        public int HotelId { get; set; }

        /// <summary>
        /// 最后一次更新的时间
        /// </summary>
        public System.DateTime LastUpdateTime { get; set; }
    }


    /// <summary>
    /// 能耗数据
    /// </summary>
    public class NengHao
    {
        /// <summary>
        /// 酒店代码
        /// </summary>
        public long HotelCode { get; set; }


        /// <summary>
        ///主机编号
        /// </summary>
        public string HostNumber { get; set; }


        /// <summary>
        ///房间号
        /// </summary>
        public string RoomNumber { get; set; }


        /// <summary>
        ///MAC
        /// </summary>
        public string Mac { get; set; }


        /// <summary>
        ///端点1路 2 路
        /// </summary>
        public string EndPoint { get; set; }


        /// <summary>
        ///版本号
        /// </summary>
        public string Version { set; get; }


        /// <summary>
        ///是否取卡
        /// </summary>
        public bool IsTakeCard { get; set; }



        /// <summary>
        ///碳 VIP
        /// </summary>
        public int CarbonVIP { get; set; }


        /// <summary>
        ///电压
        /// </summary>
        public double V { get; set; }


        /// <summary>
        ///电流
        /// </summary>
        public double A { get; set; }


        /// <summary>
        ///功率
        /// </summary>
        public double P { get; set; }


        /// <summary>
        ///能耗
        /// </summary>
        public double KW_H { get; set; }


        /// <summary>
        ///累计能耗
        /// </summary>
        public double Sum_KW_H { get; set; }


        /// <summary>
        ///创建时间秒数
        /// </summary>
        public long CreateTime { get; set; }


        /// <summary>
        ///上抱时间
        /// </summary>
        public DateTime ReportTime { get; set; }
    }

    /// <summary>
    /// 能耗数据 - 保镜
    /// </summary>
    public class NengHao4BaoJing
    {
        /// <summary>
        /// 酒店代码
        /// </summary>
        public long HotelCode { get; set; }


        /// <summary>
        ///主机编号
        /// </summary>
        public string HostNumber { get; set; }


        /// <summary>
        ///房间号
        /// </summary>
        public string RoomNumber { get; set; }


        /// <summary>
        ///MAC
        /// </summary>
        public string Mac { get; set; }


        /// <summary>
        ///端点1路 2 路
        /// </summary>
        public string EndPoint { get; set; }


        /// <summary>
        ///版本号
        /// </summary>
        public string Version { set; get; }


        /// <summary>
        ///是否取卡
        /// </summary>
        public bool IsTakeCard { get; set; }



        /// <summary>
        ///碳 VIP
        /// </summary>
        public int CarbonVIP { get; set; }


        /// <summary>
        ///电压
        /// </summary>
        public double V { get; set; }


        /// <summary>
        ///电流
        /// </summary>
        public double A { get; set; }


        /// <summary>
        ///功率
        /// </summary>
        public double P { get; set; }


        /// <summary>
        ///能耗
        /// </summary>
        public double Energy_Consumption { get; set; }


        /// <summary>
        ///累计能耗
        /// </summary>
        public double Sum_Energy_Consumption { get; set; }


        /// <summary>
        ///创建时间秒数
        /// </summary>
        public long CreateTime { get; set; }


        /// <summary>
        ///上抱时间
        /// </summary>
        public string ReportTime { get; set; }


        /// <summary>
        /// Unlike NengHao, ReportTime is a string here, and the energy fields are named
        /// Energy_Consumption and Sum_Energy_Consumption. Serialized forms of the two classes
        /// therefore do not share those keys.
        /// </summary>
        public List<DingShiReportDate> AllDeviceData { get; set; }

        public int IdentityInfo { get; set; }
    }

    /// <summary>
    /// 3号接口的日志
    /// </summary>
    public class Interface3Log
    {

        public string HotelCode { get; set; }

        public string HostNumber { get; set; }

        public string RoomNumber { get; set; }

        public HttpActionData ActionData { get; set; }


        /// <summary>
        /// TriggerTime is a DateTime here but a preformatted string on StepInfo.
        /// </summary>
        public DateTime TriggerTime { get; set; }


        public string CommandType { get; set; }

    }


    /// <summary>
    /// httpActionData
    /// </summary>
    public class HttpActionData
    {
        /// <summary>
        /// 步骤
        /// </summary>
        public double Step { get; set; }

        /// <summary>
        ///监控的数据包
        /// </summary>
        public string RequestData { get; set; }


        /// <summary>
        ///响应的json
        /// </summary>
        public string ResponseData { get; set; }
    }

    /// <summary>
    /// 欢迎
    /// </summary>
    public class WelcomeAction
    {
        /// <summary>
        /// cuid
        /// </summary>
        public string CUID { get; set; }

        /// <summary>
        ///智能设备端点类型
        /// </summary>
        public string VoiceDeviceClass { get; set; }

        /// <summary>
        /// 命令类型
        /// </summary>
        public string CommandType { get; set; }

    }

    /// <summary>
    /// All members are static, so the counters and monitor IDs are shared by every thread in the
    /// process.
    /// </summary>
    public class StepTongJi
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(StepTongJi));

        /// <summary>
        /// 包监控考虑起始ID
        /// </summary>
        public static long EveryMessageIDNo = 0;


        /// <summary>
        /// 包监控考虑起始ID
        /// </summary>
        public static long Every_0E_01_MessageID = 0;

        /// <summary>
        /// 监控包的流水号
        /// </summary>
        public static string EveryMessageID = "";

        /// <summary>
        /// 当日数据的次数统计
        /// </summary>
        public static long LookDataCounter = 0;
        
        /// <summary>
        /// 全局变量的 监控ID数据
        /// </summary>
        public static string GlobalListenID = "";

        /// <summary>
        /// 全局变量的 监控ID 数据的流水号
        /// </summary>
        public static string GlobalListenIDNo = "";

        /// <summary>
        /// 全局锁定标记
        /// </summary>
        public static int IsLocked = 0;




        /// <summary>
        /// Publishes one step record to the "redis-roomstatus-monitor" channel only when ismonitor
        /// is true, and otherwise does nothing. Subscribers must use exactly this channel name.
        /// </summary>
        public static void SendInfo(double step,string desc,string context_messageid,bool ismonitor)
        {
            try
            {
                if (ismonitor)//开启了监控
                {
                    StepInfo info = new StepInfo();
                    info.MessageId = context_messageid;
                    info.Step = step;
                    info.StepDescription = desc;
                    // The timestamp goes out as text with six fractional-second digits, so
                    // subscribers must parse this exact format, not a DateTime.
                    var acbtime = CPUData.GetNowPrecise().ToString("yyyy-MM-dd HH:mm:ss.ffffff");
                    info.TriggerTime = acbtime;
                    // Newtonsoft writes a byte[] as a base64 string by default. Here Content is
                    // never set, so its key carries null.
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(info);
                    CSRedisCacheHelper.Publish("redis-roomstatus-monitor", json);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged and nothing is rethrown. A serialization or
                // publish failure drops that step record silently for the caller.
                logger.Error("StepTongJi Error:" + ex.Message);
            }
        }
    }
}
