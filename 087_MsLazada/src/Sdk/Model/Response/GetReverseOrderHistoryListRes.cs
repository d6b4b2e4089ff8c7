/*
 * Newtonsoft.Json shape of a reverse order's history page: a list of entries, each with an
 * operator, picture strings and a time, plus page size, current page number and total.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetReverseOrderHistoryListRes
    {
        [JsonProperty("list")]
        public GetReverseOrderHistory[] List { get; set; }
        [JsonProperty("page_info")]
        public GetReverseOrderHistoryPageInfo PageInfo { get; set; }
    }

    public class GetReverseOrderHistory
    {
        [JsonProperty("operator")]
        public string Operator { get; set; }
        [JsonProperty("picture")]
        public string[] Picture { get; set; }
        /// <summary>
        /// Kept as a raw long; no date conversion is done.
        /// </summary>
        [JsonProperty("time")]
        public long Time { get; set; }
    }

    public class GetReverseOrderHistoryPageInfo
    {
        [JsonProperty("page_size")]
        public int PageSize { get; set; }
        [JsonProperty("current_page_number")]
        public int CurrentPageNumber { get; set; }
        [JsonProperty("total")]
        public int Total { get; set; }

    }
}
