using System;
using System.Threading;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Runs a job on a pool thread and hands its result (or the exception it threw) to the
    /// callback on the main thread's context (AppContext.asyncOperation).
    /// </summary>
    public static class ThreadProxy
    {
        /// <summary>
        /// Runs the job on a pool thread with no callback; its exceptions are dropped.
        /// </summary>
        public static void Execute(Action action)
        {
            Execute(() => { action(); return null; }, null);
        }

        public static void Execute(Func<object> func, Action<ThreadProxyCallbackResult> callback)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                var result = new ThreadProxyCallbackResult();
                try
                {
                    result.Result = func();
                }
                catch (Exception ex)
                {
                    result.Error = ex;
                }
                if (callback != null)
                    AppContext.asyncOperation.Post(o => callback(result), null);
            });
        }

        /// <summary>
        /// Runs a job that returns nothing; the callback gets its error, if any.
        /// </summary>
        public static void Execute(Action action, Action<ThreadProxyCallbackResult> callback, object tag)
        {
            Execute(() => { action(); return null; }, callback);
        }
    }
}
