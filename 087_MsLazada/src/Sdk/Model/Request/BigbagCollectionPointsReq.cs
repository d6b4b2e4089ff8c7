/*
 * Paging request for collection points; page size and current page are sent as JSON strings.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class BigbagCollectionPointsReq
    {
        [JsonProperty("pageSize")]
        public string PageSize { get; set; }

        [JsonProperty("currentPage")]
        public string CurrentPage { get; set; }

    }
}
