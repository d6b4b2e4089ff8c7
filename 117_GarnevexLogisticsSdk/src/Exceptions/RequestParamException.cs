/*
 * Typed wrapper whose constructor forwards the error code and message unchanged to
 * LogisticsExceptionsBase.
 */
namespace Garnevex.Logistics.Sdk.Exceptions
{
    /// <summary>
    /// 请求参数错误异常
    /// </summary>
    public class RequestParamException:
        LogisticsExceptionsBase
    {
        public RequestParamException(string errorCode, string message)
            : base(errorCode, message)
        {
        }

    }
}
