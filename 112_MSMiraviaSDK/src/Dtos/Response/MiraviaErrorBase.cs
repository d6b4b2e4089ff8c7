namespace MS.Miravia.SDK.Dtos.Response
{
    /// <summary>
    /// Shape of the API's top-level error reply. Deserialize into it to detect failures that the
    /// typed result classes cannot express.
    /// </summary>
    public class MiraviaErrorBase
    {
        /// <summary>
        /// 原因
        /// </summary>
        public ErrorResponse error_response { get; set; }
    }

    /// <summary>
    /// All fields are strings, and any may be null when the reply omits it.
    /// </summary>
    public class ErrorResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 错误级别
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 业务错误码
        /// </summary>
        public string sub_code { get; set; }

        /// <summary>
        /// 业务错误信息
        /// </summary>
        public string sub_msg { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 请求Id
        /// </summary>
        public string request_id { get; set; }
    }
}
