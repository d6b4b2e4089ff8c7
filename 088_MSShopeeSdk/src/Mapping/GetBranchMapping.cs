/*
 * Turns a raw JSON reply from the branch lookup into a BranchModel. A blank body or an error reply
 * becomes a failed model carrying the message, error code and request id. Any other reply has its
 * branchs array copied item by item into the model's list, and Success is set to true. The method
 * is an extension on string, so callers invoke it directly on the response body.
 */
using MS.Shopee.Sdk.Model;
using MS.Shopee.Sdk.Response;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Mapping
{
    public static class GetBranchMapping
    {
        public static BranchModel LogisticsMapping(this string data)
        {
            var result = new BranchModel();

            // An empty or whitespace body is treated as a platform failure before any parsing, so
            // JObject.Parse never sees it.
            if (string.IsNullOrWhiteSpace(data))
            {
                result.Success = false;
                result.Msg = "Shopee 平台接口异常,请重试或联系平台客服!";
                return result;
            }

            var JObjectResult = JObject.Parse(data);

            var msg = JObjectResult.Value<string>("msg");

            var error = JObjectResult.Value<string>("error");

            var request_id = JObjectResult.Value<string>("request_id");

            if (!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg))
            {
                // A reply counts as failed unless msg mentions success; e.g. error "x" with msg
                // "success" falls through and is parsed as a success.
                if (string.IsNullOrWhiteSpace(msg) || !msg.Contains("success"))
                {
                    result.ErrorCode = error;
                    result.Msg = msg.GetErrorCn();
                    result.RequestId = request_id;
                    result.Success = false;
                    return result;
                }
            }

            var list = new List<BranchModel.Item>();

            // A missing or empty branchs array leaves the list empty, yet the result is still
            // marked successful.
            var chils = JObjectResult.Value<JArray>("branchs");

            if (chils != null && chils.Count > 0)
            {
                foreach (var item in chils)
                {
                    list.Add(new BranchModel.Item()
                    {
                        BranchId = item.Value<UInt32>("branch_id"),
                        Country = item.Value<string>("country"),
                        State = item.Value<string>("state"),
                        City = item.Value<string>("city"),
                        Address = item.Value<string>("address"),
                        Zipcode = item.Value<string>("zipcode"),
                        District = item.Value<string>("district"),
                        Town = item.Value<string>("town"),
                    });
                }
            }

            result.list = list;
            result.Success = true;
            return result;
        }
    }
}
