/*
 * Sends several tracking numbers at once as a JSON array under the snake_case key
 * tracking_numbers.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class GetPackageStatusReq
    {
        /// <summary>
        /// 物流单号(例'LPX0000183135SG','LP01234567891233', 'LZDCN012345678901X')
        /// </summary>
        [JsonProperty("tracking_numbers")]
        public string[] TrackingNumbers { get; set; }
    }
}
