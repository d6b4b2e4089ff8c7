/*
 * The error code and message pass unchanged to LogisticsExceptionsBase; no other members are
 * declared.
 */
namespace Garnevex.Logistics.Sdk.Exceptions
{
    /// <summary>
    /// 找不到物流异常
    /// </summary>
    public class LogisticsNotFoundException: LogisticsExceptionsBase
    {
        public LogisticsNotFoundException(string errorCode, string message)
            : base(errorCode, message)
        {
        }
    }
}
