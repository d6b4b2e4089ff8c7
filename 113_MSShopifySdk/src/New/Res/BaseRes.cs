/*
 * Base class for REST responses. Either the errors or the error member may carry a failure, and
 * Errors returns whichever is non-empty, preferring errors.
 */
namespace MS.Shopify.Sdk.New.Res
{
    /// <summary>
    /// 响应基础类
    /// </summary>
    public class BaseRes
    {
        /// <summary>
        /// 错误列表
        /// </summary>
        public object errors { get; set; }

        public object error { get; set; }

        /// <summary>
        /// 错误列表
        /// </summary>
        public object Errors
        {
            get
            {
                // A value whose ToString is empty counts as absent, so errors = "" falls through
                // to error, and when both are empty IsSuccess is true.
                if (errors != null && !string.IsNullOrEmpty(errors.ToString()))
                {
                    return errors;
                }

                if (error != null && !string.IsNullOrEmpty(error.ToString()))
                {
                    return error;
                }
                return null;
            }
        }

        /// <summary>
        /// 请求是否成功
        /// </summary>
        public bool IsSuccess => Errors == null;

        /// <summary>
        /// 返回内容
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// 下一页的状态码
        /// </summary>
        public string NextLink { get; set; }
    }
}
