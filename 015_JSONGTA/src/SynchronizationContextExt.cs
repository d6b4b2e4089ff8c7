using System;
using System.Threading;

namespace JSON.GTA
{
    public static class SynchronizationContextExt
    {
        /// <summary>
        /// Runs func on the context's thread, waits for it and returns its result.
        /// </summary>
        public static TResult Send<T, TResult>(this SynchronizationContext context, Func<T, TResult> func, T arg)
        {
            TResult result = default(TResult);
            context.Send(o => result = func(arg), null);
            return result;
        }
    }
}
