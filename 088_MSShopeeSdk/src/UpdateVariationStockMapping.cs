/*
 * Maps a single variation-stock reply. Blank input, or a reply judged failed, returns Success
 * false with a message; otherwise modified_time, stock, item_id and variation_id are copied from
 * the item object.
 */
using Newtonsoft.Json.Linq;
namespace MS.Shopee.Sdk
{
    public static class UpdateVariationStockMapping
    {
        public static UpdateVariationStockResponse VariationStockMapping(this string data)
        {
            UpdateVariationStockResponse response = new UpdateVariationStockResponse();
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
            // If error is present and msg is null, the reply is a failure.
            if(!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg))
            {
                // Contains is ordinal and case-sensitive, so only lowercase "success" in msg lets
                // the reply through.
                if(msg == null || !msg.Contains("success"))
                {
                    response.ErrorCode = error;
                    response.Msg = msg.GetErrorCn();
                    response.RequestId = requestId;
                    response.Success = false;
                    return response;
                }
            }
            // All four reads index item directly and expect it to be present. modified_time is
            // converted by GetDateTimeStampUnix, and stock is read as an int.
            response.ModifiedTime = jsonObject["item"].Value<long>("modified_time").GetDateTimeStampUnix();
            response.Stock = jsonObject["item"].Value<int>("stock");
            response.ProductId = jsonObject["item"].Value<long>("item_id");
            response.VariationId = jsonObject["item"].Value<long>("variation_id");
            response.Success = true;
            return response;
        }
    }
}
