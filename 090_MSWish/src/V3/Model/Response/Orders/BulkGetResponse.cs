using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Response.Orders
{
    /// <summary>
    /// A bulk order report; BulkGetStatus polls it by Id until Status is done.
    /// </summary>
    public class BulkGetResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("download_link")]
        public string DownloadLink { get; set; }
    }

    public class ShippingCarriersRes
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
