/*
 * Turns a raw reply string into a GetCategoriesByCountryResponse. Blank text gives a failure with
 * a fixed message. A reply whose msg or error marks a failure gives a failure carrying the code,
 * the translated text and the request id. Anything else is deserialized whole and flagged as
 * successful.
 */
using MS.Shopee.Sdk.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace MS.Shopee.Sdk
{
    public static class GetCategoriesByCountryMapping
    {
        /// <summary>
        /// 核心数据 映射
        /// </summary>
        /// <param name="data">待映射数据</param>
        public static GetCategoriesByCountryResponse CategoriesByCountryMapping(this string data)
        {
            GetCategoriesByCountryResponse response = new GetCategoriesByCountryResponse();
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
            // A reply with an error but no msg is treated as a failure.
            if(!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg))
            {
                // The match is ordinal and case-sensitive, so a msg of "Success" still counts as a
                // failure.
                if(msg == null || !msg.Contains("success"))
                {
                    response.ErrorCode = error;
                    response.Msg = msg != null ? msg.GetErrorCn() : error;
                    response.RequestId = requestId;
                    response.Success = false;
                    return response;
                }
            }
            // The whole string is deserialized into a new object that replaces the one built
            // above, so Success must be set after this line.
            response = JsonConvert.DeserializeObject<GetCategoriesByCountryResponse>(data);
            response.Success = true;
            return response;
        }
    }
}
