/*
 * Receiver address on an order. Attributes map the snake_case JSON keys to PascalCase properties,
 * and every field is a string, including postcode and country code.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    /// <summary>
    /// 收货地址
    /// </summary>
    public class MiraviaReceiverAddressInfo
    {
        /// <summary>
        /// The property names can change freely; only the attribute string must match the payload.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("extend_address")]
        public string ExtendAddress { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("country_code")]
        public string CountryCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("country_name")]
        public string CountryName { get; set; }

        /// <summary>
        /// As a string, a postcode with leading zeros or letters stays intact.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("postcode")]
        public string PostCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("city")]
        public string City { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("state")]
        public string State { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("detail_address")]
        public string DetailAddress { get; set; }
    }
}
