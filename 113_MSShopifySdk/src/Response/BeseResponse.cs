/*
 * Base response model for Shopify replies: it merges the two error fields a reply may carry into
 * one Errors value, and a reply counts as successful when neither field holds text.
 */
namespace MS.Shopify.Sdk.Response
{
    /// <summary>
    /// 基础响应实体
    /// </summary>
    public class BeseResponse
    {
        public object errors { get; set; }
        public object error { get; set; }
        /// <summary>
        /// 错误返回对象
        /// </summary>
        public object Errors 
        {
            get 
            {
                // errors takes precedence over error. A value whose ToString is empty counts as
                // absent, so an empty-string error still gives null and IsSuccess true.
                if (errors != null && !string.IsNullOrEmpty(errors.ToString()))
                {
                    return errors;
                }
                else if (error != null && !string.IsNullOrEmpty(error.ToString()))
                {
                    return error;
                }

                return null;
            } 
        }
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccess
        { 
            get 
            {
                return Errors == null;
            }
        }

    }
}
