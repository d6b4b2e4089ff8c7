using System.Collections.Generic;
using System.Threading;

namespace JSON.GTA.Tasks
{
    /// <summary>
    /// The background task queue: tasks run one after another, in the order added, on a
    /// worker thread; the queue thread ends when it is empty and starts again on AddTask.
    /// </summary>
    public static class TaskEngine
    {
        private static readonly Queue<GTATask> _queue = new Queue<GTATask>();
        private static bool _running;

        public static void AddTask(GTATask task)
        {
            lock (_queue)
            {
                _queue.Enqueue(task);
                if (_running)
                    return;
                _running = true;
            }
            ThreadPool.QueueUserWorkItem(o => RunQueue());
        }

        private static void RunQueue()
        {
            while (true)
            {
                GTATask task;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        _running = false;
                        return;
                    }
                    task = _queue.Dequeue();
                }
                task.Run();
            }
        }
    }
}
