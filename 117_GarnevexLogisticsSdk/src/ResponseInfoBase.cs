using Garnevex.Logistics.Sdk;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 基础响应实现类
    /// </summary>
    public abstract class ResponseInfoBase : IResponseInfo
    {
        /// <summary>
        /// 调用是否成功
        /// </summary>
        public bool IsSuccess
        {
            // Defaults to false, so a response that is never filled in reads as a failure.
            get; set;
        }

        /// <summary>
        /// 调用失败错误码
        /// </summary>
        public string ErrorCode
        {
            // Meaningful only when IsSuccess is false.
            get; set;
        }

        /// <summary>
        /// 调用失败错误信息
        /// </summary>
        public string ErrorMessages
        {
            // Plain text for display, paired with ErrorCode.
            get; set;
        }
        /// <summary>
        /// 请求失败是否需要重授权
        /// </summary>
        public bool IsNeedRefreshAuth
        {
            // When true, the caller should renew the carrier authorisation before retrying; it
            // defaults to false.
            get; set;
        }
    }
}
