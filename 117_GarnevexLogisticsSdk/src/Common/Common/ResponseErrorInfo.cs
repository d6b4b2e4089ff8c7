namespace Garnevex.Logistics.Sdk.Common.Common
{
    /// <summary>
    /// Holds an error code, message and raw response body together.
    /// </summary>
    public class ResponseErrorInfo
    {
        /// <summary>
        /// 错误代码
        /// </summary>
        public string ErrorCode { get; set; }
        /// <summary>
        /// 错误描述
        /// </summary>
        public string ErrorMessages { get; set; }
        /// <summary>
        /// 返回的Body
        /// </summary>
        public string Body { get; set; }
    }
}
