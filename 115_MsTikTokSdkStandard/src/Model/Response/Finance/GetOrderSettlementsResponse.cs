/*
 * Holds the settlement list returned for an order, with one entry per SKU and its status and
 * amounts. Each entry's SettlementInfo is the class declared beside GetSettlementsResponse in this
 * namespace, so both settlement responses share one amount layout.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Finance
{
    public class GetOrderSettlementsResponse
    {
        [JsonProperty("settlement_list")]
        public OrderSettlementListItem[] SettlementList { get; set; }
    }
    /// <summary>
    /// Unlike SettlementListItem, entries here carry a settlement status but no order, adjustment
    /// or related order ids.
    /// </summary>
    public class OrderSettlementListItem
    {
        [JsonProperty("unique_key")]
        public long UniqueKey { get; set; }
        [JsonProperty("sku_id")]
        public string SkuId { get; set; }
        [JsonProperty("sku_name")]
        public string SkuName { get; set; }
        [JsonProperty("product_name")]
        public string ProductName { get; set; }
        [JsonProperty("sett_status")]
        public SettlementStatusEnum SettStatus { get; set; }
        [JsonProperty("settlement_info")]
        public SettlementInfo SettlementInfo { get; set; }
    }

}
