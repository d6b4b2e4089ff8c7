/*
 * Bigbag PDF label reply; its data is left as an untyped object.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetBigbagPdfLableRes : LazadaBigbagBaseResponse
    {
        [JsonProperty("data")]
        public object Data { get; set; }
    }
}
