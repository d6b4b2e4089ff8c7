/*
 * Works like BaseResponseData except that the payload is read from the JSON data field, and
 * AuthTokenResponseModel builds on it.
 */
using System;
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class BaseResponseModel<TData>
    {
       
        /// <summary>
        /// 返回错误码，为数字字符串
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 请求ID，可以用于调用查询
        /// </summary>
        [JsonProperty("request_id")]
        public string RequestId { get; set; }
        /// <summary>
        /// 错误类型
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Holds the raw message exactly as set; only the getter adds the prefix.
        /// </summary>
        private string _message;
        /// <summary>
        /// 返回信息
        /// <remarks>
        /// 这里需要处理消息
        /// </remarks>
        /// </summary>
        [JsonProperty("message")]
        public string Message
        {
            get
            {
                // A non-blank message gets the platform name and code in front, so code "10" with
                // message "x" reads "Lazada:10：x"; a null or blank message is returned as is.
                if (!string.IsNullOrWhiteSpace(_message))
                    return "Lazada:" + Code + "：" + _message;
                else
                    return _message;
            }
            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// 是否请求成功
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                // Success means the code is exactly "0", so a null code or any other text counts
                // as failure.
                return Code == "0";
            }
        }
        /// <summary>
        /// 泛型Data 这里为返回的具体数据
        /// </summary>
        [JsonProperty("data")]
        public TData Data { get; set; }
    }
}
