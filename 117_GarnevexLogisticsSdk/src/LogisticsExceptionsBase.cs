/*
 * Abstract exception type that carries a string ErrorCode alongside the message it passes to
 * Exception.
 */
using System;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 所有的物流异常的基类
    /// </summary>
    public abstract class LogisticsExceptionsBase : Exception
    {
        public LogisticsExceptionsBase(string errorCode, string message) : base(message)
        {
            this.ErrorCode = errorCode;
        }

        public string ErrorCode { get; set; }
    }
}
