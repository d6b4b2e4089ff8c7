/*
 * Every public Execute overload wraps its delegate and arguments into one Func<object> job that
 * returns boxed results, or null for actions. Each one ends in the private Execute, which queues
 * the job on the thread pool and returns at once. On the pool thread the job's result or caught
 * exception goes into a ThreadProxyCallbackResult together with the tag. That record is then
 * posted to the callback, so the caller never sees the work on its own thread. Execute calls have
 * no ordering between them; each job runs whenever the pool takes it.
 */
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
        /// Runs the job on a pool thread; without a callback its exceptions are dropped.
        /// </summary>
        public static void Execute(Action action, Action<ThreadProxyCallbackResult> callback = null)
        {
            // The action becomes a job returning null, so the callback's Result is always null
            // here and only Error matters.
            Execute(() => { action(); return null; }, callback);
        }

        public static void Execute<TResult>(Func<TResult> func, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            // A value-type result is boxed, so the callback has to cast Result back to TResult.
            Execute(() => (object)func(), callback, tag);
        }

        public static void Execute<T, TResult>(Func<T, TResult> func, T arg, Action<ThreadProxyCallbackResult> callback = null, object tag = null)
        {
            // The argument is captured in the closure at call time and is passed to func on the
            // pool thread.
            Execute(() => (object)func(arg), callback, tag);
        }

        public static void Execute<T>(Action<T> action, T arg, Action<ThreadProxyCallbackResult> callback = null, object tag = null)
        {
            // The argument is captured in the closure at call time and passed to the action on the
            // pool thread; Result stays null.
            Execute(() => { action(arg); return null; }, callback, tag);
        }

        public static void Execute<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            Execute(() => (object)func(arg1, arg2), callback, tag);
        }

        public static void Execute<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            Execute(() => { action(arg1, arg2, arg3, arg4); return null; }, callback, tag);
        }

        public static void Execute<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2, Action<ThreadProxyCallbackResult> callback = null, object tag = null)
        {
            Execute(() => { action(arg1, arg2); return null; }, callback, tag);
        }

        public static void Execute<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            Execute(() => (object)func(arg1, arg2, arg3, arg4), callback, tag);
        }

        public static void Execute<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            Execute(() => (object)func(arg1, arg2, arg3, arg4, arg5), callback, tag);
        }

        public static void Execute<T1, T2, T3, T4, T5, T6, TResult>(Func<T1, T2, T3, T4, T5, T6, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            Execute(() => (object)func(arg1, arg2, arg3, arg4, arg5, arg6), callback, tag);
        }

        public static void Execute<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            Execute(() => { action(arg1, arg2, arg3, arg4, arg5); return null; }, callback, tag);
        }

        public static void Execute<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            Execute(() => { action(arg1, arg2, arg3); return null; }, callback, tag);
        }

        public static void Execute<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3, Action<ThreadProxyCallbackResult> callback, object tag = null)
        {
            Execute(() => (object)func(arg1, arg2, arg3), callback, tag);
        }

        /// <summary>
        /// With no tag given, the callback's Tag is null.
        /// </summary>
        public static void Execute(Func<object> func, Action<ThreadProxyCallbackResult> callback)
        {
            Execute(func, callback, null);
        }

        /// <summary>
        /// The tag is handed back in the callback's result.
        /// </summary>
        private static void Execute(Func<object> func, Action<ThreadProxyCallbackResult> callback, object tag)
        {
            // The call returns before func runs, so code after Execute must not expect the work to
            // be done.
            ThreadPool.QueueUserWorkItem(state =>
            {
                // The tag is set before func runs, so it reaches the callback even when func
                // throws.
                var result = new ThreadProxyCallbackResult { Tag = tag };
                try
                {
                    // Result is set only when func returns; after a throw it keeps its default of
                    // null.
                    result.Result = func();
                }
                catch (Exception ex)
                {
                    // Every exception from func is caught here, so none ends up unhandled on the
                    // pool thread.
                    result.Error = ex;
                }
                // With no callback, both the result and any caught exception are dropped without
                // notice.
                if (callback != null)
                    AppContext.asyncOperation.Post(o => callback(result), null);
            });
        }

        /// <summary>
        /// Runs a job that returns nothing; the callback gets its error, if any.
        /// </summary>
        public static void Execute(Action action, Action<ThreadProxyCallbackResult> callback, object tag)
        {
            // The action is wrapped the same way as in the first overload, with null as its
            // result.
            Execute(() => { action(); return null; }, callback);
        }
    }
}
