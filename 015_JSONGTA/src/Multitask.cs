/*
 * Copies the sources into a concurrent queue and starts the workers in the constructor, so work
 * begins before the caller touches the object. Each worker takes items until the queue is empty,
 * keeps successful results, and counts every finished item whether it failed or not. Callers
 * compare FinishCount with Count, listen to DownloadChanged (raised on the worker threads), or
 * block with WaitAll.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JSON.GTA
{
    /// <summary>
    /// Runs one job per item on at most threadCount workers, started at once. A job that throws
    /// counts as finished and gives no result.
    /// </summary>
    public class Multitask<TSource, TResult> : IMultitask, IDisposable
    {
        private readonly List<Task> _tasks = new List<Task>();
        /// <summary>
        /// Results come out in the order jobs finish, not in source order.
        /// </summary>
        private readonly ConcurrentQueue<TResult> _finishDatas = new ConcurrentQueue<TResult>();
        private int _finishCount;

        /// <summary>
        /// Raised after each item finishes.
        /// </summary>
        public event EventHandler DownloadChanged;

        public Multitask(int threadCount, IEnumerable<TSource> sources, Func<TSource, TResult> work)
        {
            var queue = new ConcurrentQueue<TSource>(sources ?? Enumerable.Empty<TSource>());
            Count = queue.Count;
            // Worker count is clamped: threadCount 8 with 3 items gives 3 workers; 0 items or
            // threadCount 0 still starts one, which finds the queue empty and ends.
            for (int i = 0; i < Math.Max(1, Math.Min(threadCount, Count)); i++)
            {
                _tasks.Add(Task.Run(() =>
                {
                    TSource source;
                    while (queue.TryDequeue(out source))
                    {
                        try
                        {
                            _finishDatas.Enqueue(work(source));
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            // Counted in finally so a thrown job still counts; Interlocked because
                            // several workers increment at once.
                            Interlocked.Increment(ref _finishCount);
                            DownloadChanged?.Invoke(this, EventArgs.Empty);
                        }
                    }
                }));
            }
        }

        public string Title { get; set; }

        public int Count { get; private set; }

        public int FinishCount { get { return _finishCount; } }

        public string Remark1 { get; set; }

        /// <summary>
        /// The results of the jobs that succeeded.
        /// </summary>
        public TResult[] FinishDatas { get { return _finishDatas.ToArray(); } }

        public void WaitAll()
        {
            Task.WaitAll(_tasks.ToArray());
        }

        public void Dispose()
        {
            // Only drops the subscribers; workers still running keep going.
            DownloadChanged = null;
        }
    }
}
