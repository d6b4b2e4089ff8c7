/*
 * Maps a single price-update reply. Blank input, or a reply judged failed, returns Success false
 * with a message; otherwise item_id, modified_time and price are read from the item object.
 */
using Newtonsoft.Json.Linq;
namespace MS.Shopee.Sdk
{
    public static class UpdatePriceMapping
    {
        public static UpdatePriceResponse PriceMapping(this string data)
        {
            UpdatePriceResponse response = new UpdatePriceResponse();
            if(string.IsNullOrWhiteSpace(data))
            {
                response.Success = false;
                response.Msg = "Shopee 平台接口异常,请重试或联系平台客服!";
                return  response;
            }
            var jsonObject = JObject.Parse(data);
            var msg = jsonObject.Value<string>("msg");
            var error = jsonObject.Value<string>("error");
            var requestId = jsonObject.Value<string>("request_id");
            if(!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg))
            {
                // Contains is ordinal and case-sensitive; for example a msg of "Success" fails
                // this test and is reported as an error.
                if(msg == null || !msg.Contains("success"))
                {
                    response.ErrorCode = error;
                    response.Msg = msg.GetErrorCn();
                    response.RequestId = requestId;
                    response.Success = false;
                    return response;
                }
            }
            // These reads expect an item object to be present. Each field is converted by
            // Value<T>, and modified_time goes through GetDateTimeStampUnix.
            response.ProductId = jsonObject["item"].Value<long>("item_id");
            response.ModifiedTime = jsonObject["item"].Value<long>("modified_time").GetDateTimeStampUnix();
            response.Price = jsonObject["item"].Value<double>("price");
            response.Success = true;
            return response;
        }
    }
}
