/*
 * Passes its error code and message straight to LogisticsExceptionsBase and declares nothing else.
 */
namespace Garnevex.Logistics.Sdk.Exceptions
{
    /// <summary>
    /// 授权错误异常
    /// </summary>
    public class AuthErrorException : LogisticsExceptionsBase
    {
        public AuthErrorException(string errorCode, string message) : base(errorCode, message)
        { }


    }
}
