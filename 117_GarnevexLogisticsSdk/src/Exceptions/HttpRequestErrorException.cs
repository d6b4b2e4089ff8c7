/*
 * Sends both constructor arguments, the error code and message, to LogisticsExceptionsBase
 * unchanged.
 */
namespace Garnevex.Logistics.Sdk.Exceptions
{
    /// <summary>
    /// http错误异常
    /// </summary>
    public class HttpRequestErrorException: LogisticsExceptionsBase
    {
        public HttpRequestErrorException(string errorCode, string message) : base(errorCode, message)
        { }
    }
}
