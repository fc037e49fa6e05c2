/*
 * Data shapes for JSON traffic with the FCS service. FCS_ReturnInfo wraps a login reply whose
 * FCS_ReturnData carries the access and refresh tokens plus account and license flags.
 * FCS_JobRequest sends room uuids with service items and quantities. FCS_JobResponse reports the
 * result as a success code, a boolean and coded messages. FCS_OrderData groups the room, item,
 * order and host identifiers for one order entry.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Newtonsoft.Json;
using RestSharp;

namespace CommonEntity
{
    /// <summary>
    /// 返回信息实体类
    /// </summary>
    public  class FCS_ReturnInfo
    {
        /// <summary>
        /// Property names are the JSON field names exactly as written, so renaming one changes what
        /// is sent or read.
        /// </summary>
        public int success { get; set; }
        public FCS_ReturnData data { get; set; }
    }
    public class FCS_JobResponse
    {
        public int success { get; set; }
        public bool data { get; set; }
        /// <summary>
        /// Each entry pairs a message code with its parameter list; it stays null when the JSON has
        /// no rmsg field.
        /// </summary>
        public List<FCSJobResponseData> rmsg { get; set; }

    }
    public class FCSJobResponseData
    {
        public string code { get; set; }
        public List<string> param { get; set; }

    }
    public class FCS_ReturnData
    {
        public bool is_authenticated { get; set; }
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public bool show_password_expire { get; set; }
        public string password_expired_date { get; set; }
        public bool password_expired { get; set; }
        public bool valid_license_access { get; set; }
        public bool require_reset { get; set; }
        public string property_config { get; set; }
        public string show_pp { get; set; }
        public int oauth_id { get; set; }
        public bool is_ip_valid { get; set; }
        public bool is_support_aliyun { get; set; }
       
    }
    public class FCS_JobRequest
    {
        public List<string> location_uuid { get; set; }//房间uuid
        public List<FCS_service_items> service_items { get; set; }// 服务列表
        public string remark { get; set; }// 备注
        public string assigned_to { get; set; }// 经办人
        public int user_type { get; set; }
        public bool get_details { get; set; }
    }
    public class FCS_service_items {
        public string item_uuid { get; set; }//工程服务项 uuid 由FCS分配
        public int quantity { get; set; }// 数量
    }
    /// <summary>
    /// Declared as a struct, so assigning it or reading it from a list gives a copy, and changing
    /// that copy leaves the original unchanged.
    /// </summary>
    public struct FCS_OrderData {
        public string LocationUUID { get; set; }//房间UUID
        public string ItemUUID { get; set; }// 服务项UUID
        public string PropertyID { get; set; }// 酒店ID
        public string ItemType { get; set; }// 工单项类型，取值是 UNIT（受理型）,ON_SIDE（工单确认后,由FCS系统完成）
        public string OrderUUID { get; set; }//工程单UUID
        public string OrderNo { get; set; }// 工程单编号
        public string HotelCode { get; set; }// 酒店主机代码
        public string RoomNUMBER { get; set; }// 房间主机代码
        public string HostNUMBER { get; set; }// 架主机代码
       
    }
    public class FCS_Response {
        public int success { get; set; }
        public List<FCS_R_DataItem> data { get; set; }
        public RMSG rmsg { get; set; }
    }
}
