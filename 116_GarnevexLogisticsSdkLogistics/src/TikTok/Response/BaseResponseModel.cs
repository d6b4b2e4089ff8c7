/*
 * Generic envelope for platform replies: a code, request id and message wrap the typed Data
 * payload.
 */
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// 基础响应类
    public class BaseResponseModel<TData>
    {
        /// 错误码
        [JsonProperty("code")]
        public int Code { get; set; }
        /// 请求 ID
        [JsonProperty("request_id")]
        public string RequestId { get; set; }
        /// 错误信息
        [JsonProperty("message")]
        public string Message { get; set; }
        /// <summary>
        /// Success means a code of zero; any other code is an error.
        /// </summary>
        public bool IsSuccess => Code == 0;

        /// 响应数据
        [JsonProperty("data")]
        public TData Data { get; set; }

    }
}
