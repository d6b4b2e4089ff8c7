/*
 * Request model whose properties map to the JSON names in their attributes. The time range and
 * sort type are nullable and can be left unset; PageSize is a plain int and is 0 unless set.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Finance
{
    public class GetSettlementsRequest
    {
        [JsonProperty("request_time_from")]
        public long? RequestTimeFrom { get; set; }
        [JsonProperty("request_time_to")]
        public long? RequestTimeTo { get; set; }
        [JsonProperty("page_size")]
        public int PageSize { get; set; }
        [JsonProperty("cursor")]
        public string Cursor { get; set; }
        [JsonProperty("sort_type")]
        public SortDirectionEnum? SortType { get; set; }
    }
}
