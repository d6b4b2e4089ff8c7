/*
 * Body for OrdersAPI.UpdateShippingAddress. It holds a full delivery address with up to three
 * street lines, a region, and both country and country_code fields. The phone number is a nested
 * PhoneNumber object rather than a flat string.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Orders
{
    public class UpdateShippingAddressReq
    {
        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("street_address1")]
        public string StreetAddress1 { get; set; }

        [JsonProperty("zipcode")]
        public string Zipcode { get; set; }

        /// <summary>
        /// Sent under its own country key, separate from CountryCode; setting one does not fill the
        /// other.
        /// </summary>
        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// Serialized as a nested object with number and country_code keys.
        /// </summary>
        [JsonProperty("phone_number")]
        public PhoneNumber PhoneNumber { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("street_address2")]
        public string StreetAddress2 { get; set; }

        [JsonProperty("street_address3")]
        public string StreetAddress3 { get; set; }
    }

    /// <summary>
    /// Phone number split into the digits and their country code, used by
    /// UpdateShippingAddressReq.PhoneNumber.
    /// </summary>
    public class PhoneNumber
    {
        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }
    }
}
