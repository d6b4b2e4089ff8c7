/*
 * Reply to a cancel validation: tip text and tip type plus the reason option offered.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class OrderCancelValidateRes
    {
        [JsonProperty("tip_content")]
        public string TipContent { get; set; }
        [JsonProperty("tip_type")]
        public string TipType { get; set; }
        /// <summary>
        /// A single object, not an array, so a list of options in the reply would fail to bind.
        /// </summary>
        [JsonProperty("reason_options")]
        public ReasonOptions ReasonOptions { get; set; }
    }
    public class ReasonOptions
    {
        [JsonProperty("reason_name")]
        public string ReasonName { get; set; }
        [JsonProperty("reason_id")]
        public string ReasonId { get; set; }
    }
}
