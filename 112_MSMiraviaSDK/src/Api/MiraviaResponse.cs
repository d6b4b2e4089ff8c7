using System;

namespace MS.Miravia.SDK.Api
{
    /// <summary>
    /// Gateway result together with the typed body. Code "System.Unknown" means no usable reply was
    /// processed.
    /// </summary>
    public class MiraviaResponse<T>
    {
        /// <summary>
        /// 异常类型
        /// </summary>
        public string? Type { get; set; }

        /// <summary>
        /// 错误码，成功时为 0，失败时为非 0
        /// </summary>
        public string? Code { get; set; }

        /// <summary>
        /// 错误描述，成功时为 Success，失败时为 Failure
        /// </summary>
        public string? Message { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        public string? SubCode { get; set; }

        /// <summary>
        /// 错误描述
        /// </summary>
        public string? SubMessage { get; set; }

        /// <summary>
        /// 错误排查依据
        /// </summary>
        public string? RequestId { get; set; }

        public T? Body { get; set; }

        /// <summary>
        /// A null Code counts as success. Any value other than "0", including "System.Unknown",
        /// counts as an error.
        /// </summary>
        public bool IsError()
        {
            return Code != null && !Code.Equals("0");
        }
    }
}
