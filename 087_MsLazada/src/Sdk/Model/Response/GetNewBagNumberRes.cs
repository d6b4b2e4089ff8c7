/*
 * Bag number reply; unlike most bigbag replies it uses the snake_case success, response_code and
 * response_message base.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetNewBagNumberRes : LzdBigBagDatResponse
    {
        [JsonProperty("data")]
        public GetNewBagNumberData Data { get; set; }
    }

    public class GetNewBagNumberData
    {
        [JsonProperty("lzd_bag_number")]
        public string LzdBagNumber { get; set; }
    }
}
