/*
 * Logistics package response. The result inherits BaseResult status and carries a package list.
 * Each entry describes one trade order item with its package, provider code and tracking number,
 * plus its own result code and message.
 */
namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class LogisticsPackageRes
    {
        [Newtonsoft.Json.JsonPropertyAttribute("result")]
        public LogisticsPackageRessult Result { get; set; }

    }

    public class LogisticsPackageRessult : BaseResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("package_dto_list")]
        public PackageDtolist[] PackageDtolist { get; set; }

    }

    /// <summary>
    /// These outcome fields are per entry and separate from the inherited top-level success flag,
    /// so check both.
    /// </summary>
    public class PackageDtolist
    {

        /// <summary>
        /// IDs are strings here, while the reverse order line DTO uses long IDs.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("trade_order_id")]
        public string TradeOrderId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("trade_order_item_id")]
        public string TradeOrderItemId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("package_id")]
        public string PackageId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("shipment_provider_code")]
        public string ShipmentProviderCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("tracking_number")]
        public string TrackingNumber { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("result_code")]
        public string ResultCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("result_msg")]
        public string ResultMsg { get; set; }
    }
}
