/*
 * Wraps the airway bill print request under the print_awb_request key for Json.NET.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    public class PrintAwbReq
    {
        /// <summary>
        /// 请求对象
        /// </summary>
        [JsonProperty("print_awb_request")]
        public PrintAwbRequest Request { get; set; }
    }
}
