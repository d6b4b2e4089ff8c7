/*
 * Maps a batch stock-update reply into the same UpdatePriceBatchResponse shape that batch price
 * updates use. Blank input fails with a fixed message, and a reply judged failed carries error,
 * the translated msg and request_id. Otherwise batch_result.modifications and
 * batch_result.failures fill a BatchResult and Success is set.
 */
using MS.Shopee.Sdk.Model;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    public static class UpdateStockBatchMapping
    {
        public static UpdatePriceBatchResponse StockBatch(this string data)
        {
            UpdatePriceBatchResponse response = new UpdatePriceBatchResponse();
            if(string.IsNullOrWhiteSpace(data))
            {
                response.Success = false;
                response.Msg = "Shopee 平台接口异常,请重试或联系平台客服!";
                return response;
            }
            // JObject.Parse throws when the text is not a JSON object, and the exception is not
            // caught here.
            var jsonObject = JObject.Parse(data);
            var msg = jsonObject.Value<string>("msg");
            var error = jsonObject.Value<string>("error");
            var requestId = jsonObject.Value<string>("request_id");
            // The same failure rule applies as in the other mappers. A reply with an error but no
            // msg is a failure.
            if(!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg))
            {
                if(msg == null || !msg.Contains("success"))
                {
                    response.ErrorCode = error;
                    response.Msg = msg.GetErrorCn();
                    response.RequestId = requestId;
                    response.Success = false;
                    return response;
                }
            }
            List<string> modifications = new List<string>();
            // A missing batch_result or modifications key gives null, so the list simply stays
            // empty.
            var mos = jsonObject["batch_result"]?.Value<JArray>("modifications");
            if(mos != null)
            {
                foreach(var item in mos)
                {
                    // Entries are stored as JSON text through ToString, not as typed objects.
                    modifications.Add(item.ToString());
                }
            }

            //失败项

            List<FailuresInfo> failuresInfos = new List<FailuresInfo>();
            var fauli = jsonObject["batch_result"]?.Value<JArray>("failures");
            if(fauli != null && fauli.Count > 0)
            {
                foreach(var item in fauli)
                {
                    // Each failure keeps its error_description, with item_id mapped into
                    // ProductId.
                    failuresInfos.Add(new FailuresInfo { ErrorDescription = item.Value<string>("error_description"), ProductId = item.Value<long>("item_id") });
                }
            }
            // Both lists are non-null even when empty, so callers can iterate them without checks.
            response.BatchResultInfo = new BatchResult { Modifications = modifications, FailuresInfos = failuresInfos };
            response.Success = true;
            return response;
        }
    }
}
