/*
 * Bigbag reply whose module array holds untyped entries.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetChannelcodeByFirstMileNoRes : LazadaBigbagBaseResponse
    {
        [JsonProperty("module")]
        public object[] Module { get; set; }
    }
}
