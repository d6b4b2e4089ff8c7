/*
 * Reply to committing a bigbag: the shared success and error fields plus the created handover
 * order id, content id and content code.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class LazadaBigbagCommitRes : LazadaBigbagBaseResponse
    {
        [JsonProperty("data")]
        public LazadaBigbagCommitData Data { get; set; }
    }

    public class LazadaBigbagCommitData
    {
        [JsonProperty("handoverOrderId")]
        public long HandoverOrderId { get; set; }
        [JsonProperty("handoverContentId")]
        public long HandoverContentId { get; set; }
        [JsonProperty("handoverContentCode")]
        public string HandoverContentCode { get; set; }
    }
}
