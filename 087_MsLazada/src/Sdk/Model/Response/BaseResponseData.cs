/*
 * Generic response envelope whose payload is read from the JSON result field; it keeps code,
 * request id and error type, prefixes the message with the code, and treats only code "0" as
 * success.
 */
using System;
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    /// <summary>
    /// 基础服务返回应答类
    /// </summary>
    public class BaseResponseData<TData>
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
                // message "x" reads back as "Lazada:10：x"; a null or blank message comes back
                // unchanged.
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

                // A null code or any code other than exactly "0", including "00", counts as
                // failure.
                return Code == "0";
                
            }
        }
        /// <summary>
        /// 泛型Data 这里为返回的具体数据
        /// </summary>
        [JsonProperty("result")]
        public TData Data { get; set; }
    }
}
