/*
 * Maps a single stock-update reply into UpdateStockResponse. It returns a failure for blank input
 * or for a reply judged failed; otherwise it reads item_id and modified_time from the item object.
 */
using Newtonsoft.Json.Linq;
namespace MS.Shopee.Sdk
{
    public static class UpdateStockMapping
    {
        public static UpdateStockResponse StockMapping(this string data)
        {
            UpdateStockResponse response = new UpdateStockResponse();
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
            // The reply fails when msg lacks "success" while error or msg is present. A null msg
            // alongside an error is a failure too.
            if(!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg))
            {
                // Contains is ordinal and case-sensitive, so only a msg holding lowercase
                // "success" lets the reply pass.
                if(msg == null || !msg.Contains("success"))
                {
                    response.ErrorCode = error;
                    response.Msg = msg.GetErrorCn();
                    response.RequestId = requestId;
                    response.Success = false;
                    return response;
                }
            }
            var item = jsonObject["item"];
            // A missing item is tolerated here: Success is still true, and ProductId and
            // ModifiedTime keep their default values.
            if(item != null)
            {
                response.ProductId = item.Value<long>("item_id");
                // modified_time is read as a long and converted by GetDateTimeStampUnix.
                response.ModifiedTime = item.Value<long>("modified_time").GetDateTimeStampUnix();
            }
            response.Success = true;
            return response;
        }
    }
}
