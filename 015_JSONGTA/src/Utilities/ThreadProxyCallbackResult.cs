using System;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// What a background job hands its callback: the job's result or the exception it threw, and
    /// the tag the caller passed in.
    /// </summary>
    public class ThreadProxyCallbackResult
    {
        public object Result { get; set; }

        public Exception Error { get; set; }

        public object Tag { get; set; }

        public bool HasError
        {
            get { return Error != null; }
        }
    }
}
