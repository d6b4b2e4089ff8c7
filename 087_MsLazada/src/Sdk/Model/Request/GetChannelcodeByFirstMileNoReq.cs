/*
 * Sends a batch of first-mile numbers as the JSON array firstMileNos.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class GetChannelcodeByFirstMileNoReq
    {
        [JsonProperty("firstMileNos")]
        public string[] FirstMileNos
        {
            get;
            set;
        }
    }
}
