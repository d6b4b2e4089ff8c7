using Newtonsoft.Json;

namespace MS.Jumia.Sdk.Response
{
    /// <summary>
    /// Result of the credential check built by GetAuthor rather than parsed from the API.
    /// </summary>
    public class GetAuthorResponse
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// 错误代码
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// 错误说明
        /// </summary>
        public string ErrorMsg { get; set; }
    }
}
