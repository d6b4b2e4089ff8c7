/*
 * An exception whose fixed message states that the user paused the current task.
 */
using System;

namespace JSON.GTA.Exceptions
{

    /// <summary>
    /// 暂停当前任务
    /// </summary>
    public class PauseTaskException : Exception
    {
        public PauseTaskException() : base("用户暂停任务")
        {
        }
    }
}
