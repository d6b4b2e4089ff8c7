/*
 * Merchant address list response. The result holds success and error fields plus an address array.
 * Each address carries region names and codes, a default flag and a nested contact.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class MerchantAddressListResult
    {       
        /// <summary>
        /// This is null if the response has no result key, so check it before reading success.
        /// </summary>
        public Aliexpress_Merchant_Address_List_Result result { get; set; }      
        public class Aliexpress_Merchant_Address_List_Result
        {
            public string error_message { get; set; }
            public Aliexpress_Merchant_Address_List_Address_List[] address_list { get; set; }
            /// <summary>
            /// These status fields are declared here rather than inherited from BaseResult.
            /// </summary>
            public bool success { get; set; }
            public string error_code { get; set; }
        }
        /// <summary>
        /// Each region level has a name field and a code field, for example city and city_code.
        /// </summary>
        public class Aliexpress_Merchant_Address_List_Address_List
        {
            public string area { get; set; }
            public string country { get; set; }
            public string street_address { get; set; }
            public string address_type { get; set; }
            public string city { get; set; }
            public string detail_address { get; set; }
            public string area_code { get; set; }
            public string postcode { get; set; }
            public string city_code { get; set; }
            public string prov_code { get; set; }
            public string location_id { get; set; }
            public string country_iso_code { get; set; }
            /// <summary>
            /// A bool defaults to false when the key is absent, so a missing key reads as not
            /// default.
            /// </summary>
            public bool default_address { get; set; }
            public Aliexpress_Merchant_Address_List_Contact contact { get; set; }
            public string prov { get; set; }
        }
        public class Aliexpress_Merchant_Address_List_Contact
        {
            public string contact_name { get; set; }
            public string phone { get; set; }
            public string mobile { get; set; }
        }
    }
}
