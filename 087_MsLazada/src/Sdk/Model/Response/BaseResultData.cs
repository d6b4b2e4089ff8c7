/*
 * Generic envelope for Lazada API replies read with Newtonsoft.Json: the outer object holds code,
 * request id, type and message, and its result node wraps the typed payload with its own success
 * flag and error fields. Success of the whole call comes only from the outer code being "0".
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class BaseResultData<TData>
    {
        private string _message;
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("request_id")]
        public string RequestId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("message")]
        public string Message
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_message))
                {
                    // Prefixes the stored text with the code, so code "501" and message "x" read
                    // back as "Lazada:501：x"; null or blank text is returned unchanged.
                    return "Lazada:" + Code + "：" + _message;
                }
                return _message;
            }
            set { _message = value; }
        }

        /// <summary>
        /// 是否成功返回
        /// </summary>
        public bool IsSuccess { get { return Code == "0"; } }

        [JsonProperty("result")]
        public BaseData<TData> Result { get; set; }
    }

    public class BaseData<TData>
    {
            public TData Data { get; set; }

            [JsonProperty("error_msg")]
            public string ErrorMsg { get; set; }

            [JsonProperty("error_code")]
            public string ErrorCode { get; set; }

            [JsonProperty("success")]
            public bool Success { get; set; }
    }
}
