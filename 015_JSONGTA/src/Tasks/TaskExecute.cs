using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;

namespace JSON.GTA.Tasks
{
    /// <summary>
    /// 任务项的状态
    /// </summary>
    public enum TaskItemStatus
    {
        /// <summary>
        /// Item has not started yet.
        /// </summary>
        Waitting,
        /// <summary>
        /// Item is currently being processed.
        /// </summary>
        Running,
        /// <summary>
        /// Item finished successfully.
        /// </summary>
        Completed,
        /// <summary>
        /// Item failed. Like Ignore, it is an end state that progress counting has to treat
        /// separately from Completed.
        /// </summary>
        Error,
        /// <summary>
        /// 忽略,跳过改项.注意:清线程中需要将该项纳入完成
        /// </summary>
        Ignore
    }

    /// <summary>
    /// 该任务状态
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// 等待执行
        /// </summary>
        Queue,
        /// <summary>
        /// 执行中
        /// </summary>
        Running,
        /// <summary>
        /// 暂停
        /// </summary>
        Pause,
        /// <summary>
        /// 终止,已加入队列，但是被终止
        /// </summary>
        Stop,
        /// <summary>
        /// 移除
        /// </summary>
        Removed,
        /// <summary>
        /// 完成
        /// </summary>
        Finish,
        /// <summary>
        /// Names some callers use for Running and Stop.
        /// </summary>
        Start = Running,
        Aborted = Stop,
    }
}
