/*
 * Query for OrdersAPI.ShippingCarriers. OrderType is a non-nullable enum, so it always carries a
 * value, its default if unset.
 */
using MS.Wish.V3.Model.Enum;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Orders
{
    public class ShippingCarriersReq
    {
        [JsonProperty("dest_country_code")]
        public string DestCountryCode { get; set; }

        [JsonProperty("order_type")]
        public ShippingOrderTypeEnum OrderType { get; set; }
    }
}
