/*
 * One warehouse entry in the list ProductsAPI.UpdateFirstMileProductShipping sends: the warehouse
 * id, whether it is enabled, and its default shipping price as a CurrencyPrice.
 */
using MS.Wish.V3.Model.Response.Product;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Product
{
    public class UpdateFirstMileProductShippingReq
    {
        [JsonProperty("default_shipping_price")]
        public CurrencyPrice DefaultShippingPrice { get; set; }

        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }
}
