using System;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 进度信息事件参数
    /// </summary>
    public class ProgressMessageEventArgsBase : EventArgs
    {
        /// <summary>
        /// 进度信息
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// 初始化创建 ProgressMessageEventArgsBase类的实例
        /// </summary>
        /// <param name="message">消息</param>
        public ProgressMessageEventArgsBase(string message)
        {
            // Message is fixed at construction and may be null. It is not validated.
            this.Message = message;
        }
    }
}
