/*
 * Only a typed wrapper: the error code and message go unchanged to LogisticsExceptionsBase.
 */
namespace Garnevex.Logistics.Sdk.Exceptions
{
    /// <summary>
    /// 查找不到物流商异常
    /// </summary>
    public class CantFindLogisticsException : LogisticsExceptionsBase
    {
        public CantFindLogisticsException(string errorCode, string message) : base(errorCode, message)
        { }
    } 
}
