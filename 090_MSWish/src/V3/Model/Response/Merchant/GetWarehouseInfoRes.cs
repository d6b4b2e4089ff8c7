/*
 * Warehouse returned by MerchantAPI's create, update and list calls. It repeats the create
 * request's address, destination countries and name, and adds an id and a ShippingTypeEnum
 * shipping type.
 */
using System.Collections.Generic;
using MS.Wish.V3.Model.Enum.Merchant;
using MS.Wish.V3.Model.Request.Merchant;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Response.Merchant
{
    public class GetWarehouseInfoRes
    {
        [JsonProperty("address")]
        public WarehouseAddress Address { get; set; }

        [JsonProperty("destination_countries")]
        public List<string> DestinationCountries { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("shipping_type")]
        public ShippingTypeEnum ShippingType { get; set; }
    }
}
