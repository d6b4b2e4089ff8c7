/*
 * Adds no members; its constructor hands the error code and message to LogisticsExceptionsBase.
 */
namespace Garnevex.Logistics.Sdk.Exceptions
{
    /// <summary>
    /// 提交的数据验证异常
    /// </summary>
    public class PostDataValidateException : LogisticsExceptionsBase
    {
        public PostDataValidateException(string errorCode, string message):base(errorCode,message)
        { }
    }
}
