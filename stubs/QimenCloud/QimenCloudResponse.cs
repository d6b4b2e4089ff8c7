// Stand-in for the Qimen cloud gateway SDK's response base: the gateway's status fields and the
// raw answer text (Body).
using Newtonsoft.Json;

namespace QimenCloud.Api
{
    public class QimenCloudResponse
    {
        public string Body { get; set; }

        [JsonProperty("flag")]
        public string Flag { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("msg")]
        public string Message { get; set; }

        [JsonProperty("sub_code")]
        public string SubCode { get; set; }

        [JsonProperty("sub_msg")]
        public string SubMessage { get; set; }

        public bool IsError()
        {
            return Flag == "failure" || !string.IsNullOrEmpty(Code) || !string.IsNullOrEmpty(SubCode);
        }
    }
}
