/*
 * Plain data holders with no behaviour. They are a per-message host monitoring record and a Redis
 * variant that adds the remote endpoint, two online-host records, a message built from a header
 * and a payload part, and a delayed mission request. They carry values between other parts of the
 * program; nothing here validates or converts them.
 */
using Domain;
using System.Collections.Generic;

namespace CommonEntity
{
    /// <summary>
    /// 监控日志对象，记录主机每一次发送和接收的日志
    /// </summary>
    public class MonitorLog
    {
        /// <summary>
        /// 酒店编码
        /// </summary>
        public long HotelCode { get; set; }

        /// <summary>
        /// 主机ID
        /// </summary>
        public int HostID { get; set; }

        /// <summary>
        /// 主机编号
        /// </summary>
        public string HostNumber { get; set; }

        /// <summary>
        /// 房号
        /// </summary>
        public string RoomNo { get; set; }

        /// <summary>
        /// 主机局域网IP
        /// </summary>
        public string LanIP { get; set; }

        /// <summary>
        /// 主机局域网端口
        /// </summary>
        public int LanPort { get; set; }

        /// <summary>
        /// 主机广域网IP
        /// </summary>
        public string WWW_IP { get; set; }

        /// <summary>
        /// 主机广域网端口
        /// </summary>
        public int WWW_Port { get; set; }

        /// <summary>
        /// MAC地址
        /// </summary>
        public string MAC { get; set; }

        /// <summary>
        /// 命令类型
        /// </summary>
        public string CommandType { get; set; }

        /// <summary>
        /// 发送或接收
        /// </summary>
        public string SendOrReceive { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public string Data { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
    }



    /// <summary>
    /// 监控日志对象，记录主机每一次发送和接收的日志
    /// </summary>
    public class MonitorRedis : MonitorLog
    {
        /// <summary>
        /// Remote endpoint address and port, kept alongside the LAN and WAN addresses inherited
        /// from MonitorLog.
        /// </summary>
        public string RemoteEndPointIP { get; set; }
        public int RemoteEndPointPort { get; set; }
    }

    /// <summary>
    /// 上线主机监控日志
    /// </summary>
    public class Monitor_Host
    {
        /// <summary>
        /// HotelCode is a string here, whereas MonitorLog stores it as a long, so moving values
        /// between them needs a conversion.
        /// </summary>
        public string HotelCode { get; set; }

        public string Key_HostNumber{ get; set; }

        /// <summary>
        /// HostID is a string here but an int in MonitorLog.
        /// </summary>
        public string HostID { get; set; }

        /// <summary>
        /// 房间号
        /// </summary>
        public string RoomNumber { get; set; }

        /// <summary>
        /// MAC地址
        /// </summary>
        public string MAC { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateDateTime { get; set; }
    }


    /// <summary>
    /// 上线主机监控日志
    /// </summary>
    public class IOT_Monitor_Host
    {
        public string HotelCode { get; set; }

        public string HotelID { get; set; }

        public string RoomNumber { get; set; }
 
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateDateTime { get; set; }
    }


    /// <summary>
    /// forceUpdate and deleteFlag are held as strings, not bools, and macList carries several MAC
    /// strings in one object.
    /// </summary>
    public class HaiXinData
    {
        public string baiduReqBody { get; set; }

        public string deviceFactory { get; set; }

        public string  forceUpdate { get; set; }

        public string deleteFlag { get; set; }

        public string hotelContract { get; set; }

        public List<string>  macList { get; set; }
    }


    /// <summary>
    /// Top-level message made of one header and one payload; the lowercase class names match the
    /// property names.
    /// </summary>
    public class HaiXinHeader
    {
        public header header { get; set; }

        public payload payload { get; set; }
    }

    public class header
    {
        /// <summary>
        /// The @ prefix escapes the C# keyword so the property can still be named namespace.
        /// </summary>
        public string @namespace { get; set; }

        public string name { get; set; }

        public string messageId { get; set; }

        public string payloadVersion { get; set; }
    }

    public class payload
    {
        public string accessToken { get; set; }

        public string openUid { get; set; }

        public string cuid { get; set; }


    }

    /// <summary>
    /// Bundles a KongTiaoTimer with an integer DelayTimer; this class does not fix the unit of
    /// DelayTimer.
    /// </summary>
    public class MissionRequestData
    {
        public KongTiaoTimer KT { get; set; }

        public int DelayTimer { get; set; }
    }
}
