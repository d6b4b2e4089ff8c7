/*
 * Newtonsoft.Json shape of an address lookup reply whose data node holds a matched detail address
 * and its address id.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetAddressInformaitonRes
    {
        [JsonProperty("data")]
        public GetAddressInformaitonData Data { get; set; }
    }
    public class GetAddressInformaitonData
    {
        [JsonProperty("matchDetailAddress")]
        public string MatchDetailAddress { get; set; }
        [JsonProperty("addressId")]
        public string AddressId { get; set; }
    }
}
