using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using JSON.GTA.Entity;

namespace JSON.GTA.Tasks
{
    /// <summary>
    /// A job the TaskEngine runs on a worker thread. The method is called with the given
    /// parameters followed by the task itself, so the job can report Title, Message and
    /// progress (PercentProgress of Total) and call CheckIsPause between items.
    /// </summary>
    public class GTATask : NotifyPropertyBase
    {
        private readonly Delegate _method;
        private readonly List<object> _paras;
        private string _title;
        private string _message;
        private uint _total;
        private uint _percentProgress;
        private TaskState _state = TaskState.Queue;

        public GTATask(string title, Delegate method, bool canPause = true, bool canStop = true, params object[] paras)
            : this(title, method, Guid.NewGuid().ToString("N"), canPause, canStop, paras)
        {
        }

        public GTATask(string title, Delegate method, string id, bool canPause = true, bool canStop = true, params object[] paras)
        {
            _title = title;
            _method = method;
            Id = id;
            CanPause = canPause;
            CanStop = canStop;
            // A typed array (e.g. products) handed in place of the params array is one argument.
            if (paras != null && paras.GetType() != typeof(object[]))
                paras = new object[] { paras };
            _paras = new List<object>(paras ?? new object[] { null });
        }

        public event RunWorkerCompletedEventHandler TaskCompleted;

        public string Id { get; private set; }

        public bool CanPause { get; private set; }

        public bool CanStop { get; private set; }

        /// <summary>What the job hands back for whoever handles TaskCompleted (e.g. failed items).</summary>
        public object Data { get; set; }

        public object Tag { get; set; }

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        public uint Total
        {
            get { return _total; }
            set { _total = value; OnPropertyChanged("Total"); }
        }

        /// <summary>Items done so far, out of Total.</summary>
        public uint PercentProgress
        {
            get { return _percentProgress; }
            set { _percentProgress = value; OnPropertyChanged("PercentProgress"); }
        }

        public TaskState State
        {
            get { return _state; }
            private set { _state = value; OnPropertyChanged("State"); }
        }

        public void AddMethodParas(object para)
        {
            _paras.Add(para);
        }

        public void Pause()
        {
            if (CanPause && State == TaskState.Running)
                State = TaskState.Pause;
        }

        public void Resume()
        {
            if (State == TaskState.Pause)
                State = TaskState.Running;
        }

        public void Stop()
        {
            if (CanStop && (State == TaskState.Queue || State == TaskState.Running || State == TaskState.Pause))
                State = TaskState.Stop;
        }

        /// <summary>
        /// Called by the job between items: waits while the task is paused and ends the job
        /// (OperationCanceledException) once it is stopped.
        /// </summary>
        public void CheckIsPause()
        {
            while (State == TaskState.Pause)
                Thread.Sleep(200);
            if (State == TaskState.Stop)
                throw new OperationCanceledException(Title);
        }

        /// <summary>
        /// Runs the job on the calling thread, then raises TaskCompleted on the main thread's
        /// context with the job's result, its error, or Cancelled when it was stopped.
        /// </summary>
        internal void Run()
        {
            object result = null;
            Exception error = null;
            if (State == TaskState.Queue)
            {
                State = TaskState.Running;
                try
                {
                    result = _method.DynamicInvoke(_paras.Concat(new object[] { this }).ToArray());
                }
                catch (TargetInvocationException ex)
                {
                    error = ex.InnerException;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }
            var cancelled = State == TaskState.Stop || error is OperationCanceledException;
            if (error != null && !cancelled)
                Message = error.Message;
            State = cancelled ? TaskState.Stop : TaskState.Finish;
            var args = new RunWorkerCompletedEventArgs(result, cancelled ? null : error, cancelled);
            AppContext.asyncOperation.SynchronizationContext.Send(o => TaskCompleted?.Invoke(this, args), null);
        }
    }
}
