/*
 * Extracts bytes from a JSON string: it reads the object's "body" field and Base64-decodes it,
 * returning null when the input is not a JSON object or body is empty or missing.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using QimenCloud.Api.CaiNiao.Response;

namespace JSON.GTA.Ali.API
{
    public static class CaiNiaoHandoverOrderApiMapping
    {
        public static byte[] Mapping(this string data)
        {
            var result= JsonConvert.DeserializeObject(data) as JObject;
            var body = result?.Value<string>("body");
            if (!string.IsNullOrEmpty(body))
            {
                return Convert.FromBase64String(body);
            }
            return null;
        }
    }
}
