/*
 * Maps a batch variation-price reply into UpdateVariationPriceBatchResponse. Blank input fails
 * with a fixed message, and a reply judged failed carries error, the translated msg and
 * request_id. Otherwise each modification becomes a Modification holding item and variation ids.
 * Each failure becomes a Failure that also keeps error_description, and both lists are wrapped in
 * a BatchVariationResultInfo.
 */
using MS.Shopee.Sdk.Model;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    public static class UpdateVariationPriceBatchMapping
    {
        public static UpdateVariationPriceBatchResponse VariationPriceBatchMapping(this string data)
        {
            UpdateVariationPriceBatchResponse response = new UpdateVariationPriceBatchResponse();
            if(string.IsNullOrWhiteSpace(data))
            {
                response.Success = false;
                response.Msg = "Shopee 平台接口异常,请重试或联系平台客服!";
                return response;
            }
            // JObject.Parse throws on text that is not a JSON object, and the exception propagates
            // to the caller.
            var jsonObject = JObject.Parse(data);
            var msg = jsonObject.Value<string>("msg");
            var error = jsonObject.Value<string>("error");
            var requestId = jsonObject.Value<string>("request_id");
            // An error with a null msg is a failure. Any msg without "success" returns a
            // failure carrying the translated message.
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

            List<Modification> modifications = new List<Modification>();
            // The null-conditional access, together with Value<JArray> returning null for a
            // missing key, keeps the list empty when batch_result or modifications is absent.
            var mos = jsonObject["batch_result"]?.Value<JArray>("modifications");
            if(mos != null)
            {
                foreach(var item in mos)
                {
                    // Each modification pairs item_id with variation_id, so two variations of one
                    // product give two entries with the same ProductId.
                    modifications.Add(new Modification { ProductId = item.Value<long>("item_id"), VariationId = item.Value<long>("variation_id") });
                }
            }

            //失败项

            List<Failure> failuresInfos = new List<Failure>();
            var fauli = jsonObject["batch_result"]?.Value<JArray>("failures");
            if(fauli != null && fauli.Count > 0)
            {
                foreach(var item in fauli)
                {
                    failuresInfos.Add(new Failure { ErrorDescription = item.Value<string>("error_description"), ProductId = item.Value<long>("item_id"), VariationId = item.Value<long>("variation_id") });
                }
            }
            // Both lists are assigned even when empty, so success replies never carry null
            // collections.
            response.BatchVariationResultInfo = new BatchVariationResultInfo { Modifications = modifications, Failures = failuresInfos };
            response.Success = true;
            return response;
        }
    }
}
