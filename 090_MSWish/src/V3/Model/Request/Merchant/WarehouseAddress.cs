/*
 * Postal address used by the warehouse create and update requests and returned inside
 * GetWarehouseInfoRes. Each property maps to the snake_case JSON key in its attribute, for example
 * Zipcode to zipcode.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Merchant
{
    public class WarehouseAddress
    {
        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("ship_to_name")]
        public string ShipToName { get; set; }

        [JsonProperty("street_address1")]
        public string StreetAddress1 { get; set; }

        [JsonProperty("zipcode")]
        public string Zipcode { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("street_address2")]
        public string StreetAddress2 { get; set; }
    }
}
