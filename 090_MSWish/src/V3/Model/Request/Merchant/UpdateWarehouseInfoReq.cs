/*
 * Body for updating a warehouse; the address is its only field.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Merchant
{
    public class UpdateWarehouseInfoReq
    {
        [JsonProperty("address")]
        public WarehouseAddress Address { get; set; }
    }
}
