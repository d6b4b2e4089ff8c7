/*
 * Forwards its error code and message unchanged to LogisticsExceptionsBase and adds no members.
 */
namespace Garnevex.Logistics.Sdk.Exceptions
{
    /// <summary>
    /// api返回的异常
    /// </summary>
    public class ApiException : LogisticsExceptionsBase
    {
        public ApiException(string errorCode, string message)
            : base(errorCode, message)
        { }
    }
}
