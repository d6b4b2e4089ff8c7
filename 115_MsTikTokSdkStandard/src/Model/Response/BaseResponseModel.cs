/*
 * Envelope for every API reply: the response code, request id, message and a typed Data payload,
 * read from the JSON keys named in the attributes. Success is judged from Code alone, so a model
 * built in code without setting Code reports success.
 */
using Ms.TikTok.Sdk.Model.Attributes;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response
{
    /// <summary>
    /// 响应的基础返回类
    /// </summary>
    public class BaseResponseModel<TData>
    {
        /// <summary>
        /// 接口响应码
        /// </summary>
        [JsonProperty("code")]
        public int Code { get; set; }

        /// <summary>
        /// 请求ID
        /// </summary>
        [JsonProperty("request_id")]
        public string RequestId { get; set; }

        /// <summary>
        /// 错误消息
        /// </summary>
        private string _message;

        /// <summary>
        /// 错误消息
        /// </summary>
        [JsonProperty("message")]
        public string Message
        {
            get
            {
                // The prefix is added only when there is text and Code is non-zero: Code 1001 with
                // message "x" reads back as "TikTok:1001：x", while Code 0 gives "x". Serializing
                // the model writes the prefixed form.
                if (!string.IsNullOrWhiteSpace(_message) && Code != 0)
                {
                    return $"TikTok:{Code}：{_message}";
                }
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// 是否成功，成功时返回是true
        /// </summary>
        public bool IsSuccess => Code == 0;

        /// <summary>
        /// 接口响应数据
        /// </summary>
        [JsonProperty("data")]
        public TData Data { get; set; }
    }
}
