/*
 * One reverse-order reason: its numeric id, its text, and a separate multi-language text field.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetReverseOrderReasonListRes
    {
        [JsonProperty("reason_id")]
        public long ReasonId { get; set; }

        [JsonProperty("muti_language_text")]
        public string MutiLanguageText { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }
    }
}
