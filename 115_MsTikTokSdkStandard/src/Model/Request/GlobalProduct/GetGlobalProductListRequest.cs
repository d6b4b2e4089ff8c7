/*
 * List-query request model: optional create and update time ranges as nullable longs, a page
 * number and size, an optional seller SKU list and an optional status. PageNumber and PageSize are
 * plain ints, so they are 0 unless set, while the nullable fields stay null.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class GetGlobalProductListRequest
    {
        [JsonProperty("create_time_from")]
        public long? CreateTimeFrom { get; set; }
        [JsonProperty("create_time_to")]
        public long? CreateTimeTo { get; set; }
        [JsonProperty("page_number")]
        public int PageNumber { get; set; }
        [JsonProperty("page_size")]
        public int PageSize { get; set; }
        [JsonProperty("seller_sku_list")]
        public List<string> SellerSkuList { get; set; }
        /// <summary>
        /// Nullable, so the status filter can be left unset.
        /// </summary>
        [JsonProperty("status")]
        public GlobalProductStatus? Status { get; set; }
        [JsonProperty("update_time_from")]
        public long? UpdateTimeFrom { get; set; }
        [JsonProperty("update_time_to")]
        public long? UpdateTimeTo { get; set; }
    }
}
