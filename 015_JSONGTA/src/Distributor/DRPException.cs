using System;

namespace JSON.GTA.Distributor
{
    /// <summary>
    /// 分销易异常
    /// </summary>
    public class DRPException : Exception
    {
        /// <summary>
        /// 逻辑是否异常
        /// </summary>
        public DRPException(bool isTrue, string messageCode, string message)
            : base(message)
        {
            // Both values are stored exactly as passed, unchecked. The message text goes only to
            // the base Exception.
            IsTrue = isTrue;
            MessageCode = messageCode;
        }

        /// <summary>
        /// 是否没有异常
        /// </summary>
        public bool IsTrue { get; set; }

        /// <summary>
        /// 消息Code
        /// </summary>
        public string MessageCode { get; set; }
    }
}
