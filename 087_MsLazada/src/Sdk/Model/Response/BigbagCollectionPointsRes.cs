/*
 * Newtonsoft.Json shape of a paged collection-point lookup: the shared success and error fields
 * come from the base response, the page counters and item array sit under data, and each item is
 * one pick-up point with its contact and region codes.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class BigbagCollectionPointsRes : LazadaBigbagBaseResponse
    {
        [JsonProperty("data")]
        public BigbagCollectionPointsData Data { get; set; }
    }

    /// <summary>
    /// Page counters are plain ints, so a missing key leaves 0 rather than null.
    /// </summary>
    public class BigbagCollectionPointsData
    {
        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
        [JsonProperty("pageTotalNum")]
        public int PageTotalNum { get; set; }
        [JsonProperty("currentPageIndex")]
        public int CurrentPageIndex { get; set; }
        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }
        /// <summary>
        /// Null when the reply has no itemList key.
        /// </summary>
        [JsonProperty("itemList")]
        public BigbagCollectionPointsItem[] ItemList { get; set; }

    }

    public class BigbagCollectionPointsItem
    {
        [JsonProperty("pickUpCode")]
        public string PickUpCode { get; set; }
        /// <summary>
        /// Region codes are kept as strings, exactly as sent.
        /// </summary>
        [JsonProperty("areaCode")]
        public string AreaCode { get; set; }
        [JsonProperty("contactsPhone")]
        public string ContactsPhone { get; set; }
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }
        [JsonProperty("provinceCode")]
        public string ProvinceCode { get; set; }
        [JsonProperty("cityCode")]
        public string CityCode { get; set; }
        [JsonProperty("pickUpName")]
        public string PickUpName { get; set; }
        [JsonProperty("contacts")]
        public string Contacts { get; set; }

    }
}
