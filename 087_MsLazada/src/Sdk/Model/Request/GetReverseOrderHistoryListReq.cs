/*
 * Pages through the history of one reverse order line: the line id is a 64-bit long, and page_size
 * plus page_number choose the slice. Both paging ints are 0 when left unset.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class GetReverseOrderHistoryListReq
    {
        /// <summary>
        /// 逆向订单行Id
        /// </summary>
        [JsonProperty("reverse_order_line_id")]
        public long ReverseOrderLineId { get; set; }
        /// <summary>
        /// 每页查询记录数
        /// </summary>
        [JsonProperty("page_size")]
        public int PageSize { get; set; }
        /// <summary>
        /// 页码数
        /// </summary>
        [JsonProperty("page_number")]
        public int PageNumber { get; set; }
    }
}
