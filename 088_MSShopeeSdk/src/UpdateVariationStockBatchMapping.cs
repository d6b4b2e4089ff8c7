/*
 * Maps a batch variation-stock reply into the UpdateVariationPriceBatchResponse type that batch
 * variation price updates also use. Blank input fails with a fixed message, and a reply judged
 * failed carries error, the translated msg and request_id. Otherwise the modifications and
 * failures from batch_result fill a BatchVariationResultInfo with product and variation ids.
 */
using MS.Shopee.Sdk.Model;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    public static class UpdateVariationStockBatchMapping
    {
        public static UpdateVariationPriceBatchResponse VariationStockBatchMapping(this string data)
        {
            UpdateVariationPriceBatchResponse response = new UpdateVariationPriceBatchResponse();
            if(string.IsNullOrWhiteSpace(data))
            {
                response.Success = false;
                response.Msg = "Shopee 平台接口异常,请重试或联系平台客服!";
                return response;
            }
            // JObject.Parse throws on text that is not a JSON object, and nothing here catches it.
            var jsonObject = JObject.Parse(data);
            var msg = jsonObject.Value<string>("msg");
            var error = jsonObject.Value<string>("error");
            var requestId = jsonObject.Value<string>("request_id");
            // A reply with an error but no msg is a failure. Otherwise any msg lacking "success"
            // means failure.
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
            // A missing batch_result or modifications key yields null, so the list stays empty
            // instead of failing.
            var mos = jsonObject["batch_result"]?.Value<JArray>("modifications");
            if(mos != null)
            {
                foreach(var item in mos)
                {
                    modifications.Add(new Modification { ProductId = item.Value<long>("item_id"), VariationId = item.Value<long>("variation_id") });
                }
            }
            List<Failure> failuresInfos = new List<Failure>();
            var fauli = jsonObject["batch_result"]?.Value<JArray>("failures");
            if(fauli != null && fauli.Count > 0)
            {
                foreach(var item in fauli)
                {
                    // Each failure keeps error_description with item_id and variation_id, so a
                    // caller can tell which variation of which product was rejected.
                    failuresInfos.Add(new Failure { ErrorDescription = item.Value<string>("error_description"), ProductId = item.Value<long>("item_id"), VariationId = item.Value<long>("variation_id") });
                }
            }
            // Both lists are always set, and they are empty when the reply lists nothing.
            response.BatchVariationResultInfo = new BatchVariationResultInfo { Modifications = modifications, Failures = failuresInfos };
            response.Success = true;
            return response;
        }
    }
}
