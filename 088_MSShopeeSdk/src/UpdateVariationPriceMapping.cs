/*
 * Maps a single variation-price reply. Blank input, or a reply judged failed, gives Success false
 * with a message; otherwise modified_time, price, item_id and variation_id are copied from the
 * item object.
 */
using Newtonsoft.Json.Linq;
namespace MS.Shopee.Sdk
{
    public static class UpdateVariationPriceMapping
    {
        public static UpdateVariationPriceResponse VariationPrice(this string data)
        {
            UpdateVariationPriceResponse response = new UpdateVariationPriceResponse();
            if(string.IsNullOrWhiteSpace(data))
            {
                response.Success = false;
                response.Msg = "Shopee 平台接口异常,请重试或联系平台客服!";
                return response;
            }
            var jsonObject = JObject.Parse(data);
            var msg = jsonObject.Value<string>("msg");
            var error = jsonObject.Value<string>("error");
            var requestId = jsonObject.Value<string>("request_id");
            // When error is set but msg is null, the reply is a failure before any field is read.
            if(!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg))
            {
                // Contains is ordinal and case-sensitive, so a msg of "Success" fails and
                // GetErrorCn supplies the message.
                if(msg == null || !msg.Contains("success"))
                {
                    response.ErrorCode = error;
                    response.Msg = msg.GetErrorCn();
                    response.RequestId = requestId;
                    response.Success = false;
                    return response;
                }
            }
            // Each read indexes item directly, so these four lines expect the item object to be
            // present. modified_time passes through GetDateTimeStampUnix before it is assigned.
            response.ModifiedTime = jsonObject["item"].Value<long>("modified_time").GetDateTimeStampUnix();
            response.Price = jsonObject["item"].Value<double>("price");
            response.ProductId = jsonObject["item"].Value<long>("item_id");
            response.VariationId = jsonObject["item"].Value<long>("variation_id");
            response.Success = true;
            return response;
        }
    }
}
