/*
 * Drives TaskEngine through GTATask objects. Run subscribes to TaskCompleted, queues the task and
 * blocks for the completion's arguments. Count is a task body that reports progress per item and
 * can be paused or stopped. The tests check queue order, parameter passing, the result, error and
 * cancellation flags, and each task's final state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using JSON.GTA.Tasks;
using Xunit;

namespace Enterprise.Tests.JSONGTA
{
    public class TaskEngineTests
    {
        /// <summary>
        /// The handler is attached before AddTask so that a task finishing at once still sets the
        /// event. Wait(10000) fails the test after ten seconds instead of hanging it.
        /// </summary>
        private static RunWorkerCompletedEventArgs Run(GTATask task)
        {
            RunWorkerCompletedEventArgs done = null;
            var finished = new ManualResetEventSlim();
            task.TaskCompleted += (s, e) => { done = e; finished.Set(); };
            TaskEngine.AddTask(task);
            Assert.True(finished.Wait(10000));
            return done;
        }

        /// <summary>
        /// Sets Total to the item count and steps PercentProgress once per item after CheckIsPause.
        /// Three items end at 3, and a stop raised before the loop leaves it at 0.
        /// </summary>
        private static bool Count(string[] items, string shop, GTATask task)
        {
            task.Total = (uint)items.Length;
            foreach (var item in items)
            {
                task.CheckIsPause();
                task.PercentProgress++;
            }
            task.Message = shop;
            return true;
        }

        [Fact]
        public void QueuedTasksRunInTurnWithTheirParametersAndReportCompletion()
        {
            var order = new List<string>();
            // first sleeps 100 ms and then records items[1], "b". An order of b then second shows
            // that first ran to its end before second completed.
            var first = new GTATask("first", new Action<string[], GTATask>((items, t) => { Thread.Sleep(100); lock (order) order.Add(items[1]); }), true, true, new[] { "a", "b" });
            var second = new GTATask("second", new Func<string[], string, GTATask, bool>(Count), "id");
            second.AddMethodParas(new[] { "x", "y", "z" });
            second.AddMethodParas("shop");
            second.TaskCompleted += (s, e) => { lock (order) order.Add(((GTATask)s).Title); };
            TaskEngine.AddTask(first);

            var done = Run(second);

            Assert.Null(done.Error);
            Assert.Equal(true, done.Result);
            Assert.Equal(new[] { "b", "second" }, order);
            Assert.Equal(3u, second.PercentProgress);
            Assert.Equal("shop", second.Message);
            Assert.Equal(TaskState.Finish, second.State);
        }

        [Fact]
        public void AFailingTaskReportsItsErrorAndAStoppedTaskEndsCancelled()
        {
            // The exception thrown by the task body comes back as the completion's Error.
            var failed = Run(new GTATask("fail", new Action<GTATask>(t => throw new InvalidOperationException("no token")), true));
            Assert.Equal("no token", failed.Error.Message);

            // Stop is called before Count, so the first CheckIsPause is expected to end the body.
            // The run reports Cancelled, PercentProgress stays 0 and the state is Aborted.
            var stopped = new GTATask("stop", new Action<string[], string, GTATask>(
                (items, shop, t) => { t.Stop(); Count(items, shop, t); }), true, true, new[] { "a" }, "shop");
            var cancelled = Run(stopped);
            Assert.True(cancelled.Cancelled);
            Assert.Equal(0u, stopped.PercentProgress);
            Assert.Equal(TaskState.Aborted, stopped.State);
        }
    }
}
