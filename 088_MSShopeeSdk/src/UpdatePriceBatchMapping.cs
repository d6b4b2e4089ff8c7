/*
 * Maps a batch price-update reply into an UpdatePriceBatchResponse. Blank input fails without a
 * message. A reply judged failed copies error, the translated msg and request_id. Otherwise the
 * batch_result modifications and failures arrays are copied into a BatchResult and Success is set.
 */
using MS.Shopee.Sdk.Model;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    public static class UpdatePriceBatchMapping
    {
        public static UpdatePriceBatchResponse PriceBatchMapping(this string data)
        {
            UpdatePriceBatchResponse response = new UpdatePriceBatchResponse();
            if(string.IsNullOrWhiteSpace(data))
            {
                // Msg stays unset on this path, so callers get only Success false.
                response.Success = false;
                return response;
            }
            // JObject.Parse throws on text that is not a JSON object, and that exception leaves
            // this method.
            var jsonObject = JObject.Parse(data);
            var msg = jsonObject.Value<string>("msg");
            var error = jsonObject.Value<string>("error");
            var requestId = jsonObject.Value<string>("request_id");
            // A reply counts as failed only when error or msg is present and msg lacks "success".
            // If error is set but msg is null, the reply is a failure.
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
            // The null-conditional guards a missing batch_result, and a missing modifications key
            // yields null, so the list stays empty rather than null.
            var mos= jsonObject["batch_result"]?.Value<JArray>("modifications");
            if(mos!=null)
            {
                foreach(var item in mos)
                {
                    // Each entry is kept as its JSON text, so an object entry becomes its
                    // serialized form rather than a typed value.
                    modifications.Add(item.ToString());
                }
            }

            //失败项

            List<FailuresInfo> failuresInfos = new List<FailuresInfo>();
            var fauli = jsonObject["batch_result"]?.Value<JArray>("failures");
            if(fauli!=null&&fauli.Count>0)
            {
                foreach(var item in fauli)
                {
                    failuresInfos.Add(new FailuresInfo { ErrorDescription = item.Value<string>("error_description"), ProductId = item.Value<long>("item_id") });
                }
            }
            // Both lists are always assigned, so a success reply with no batch_result still gives
            // empty, non-null lists.
            response.BatchResultInfo = new BatchResult { Modifications=modifications,FailuresInfos=failuresInfos };
            response.Success = true;
            return response;
        }
    }
}
