/*
 * Nests the print request under package_print_request. With no JsonProperty, the keys are the
 * property names as written, and seller_id here is an int.
 */
namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 创建物流面单 API（新版）
    /// </summary>
    public class PrintAwbReq
    { 
        public Package_Print_Request package_print_request { get; set; } = null!;
    }

    /// <summary>
    /// 创建物流面单 API（新版）
    /// </summary>
    public class Package_Print_Request {

        public string channel_type { get; set; }
        public string file_type { get; set; }
        public string[] package_id_list { get; set; } 
        public int seller_id { get; set; }
    }
}
