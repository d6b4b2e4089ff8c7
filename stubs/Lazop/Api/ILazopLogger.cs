// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: this piece came with the Lazada part.
using System.Collections.Generic;

namespace Lazop.Api
{
    /// <summary>
    /// Logging hooks for the client; IsDebugEnabled lets callers skip building debug text.
    /// </summary>
    public interface ILazopLogger
    {
        bool IsDebugEnabled();
        /// <summary>
        /// Records a failed call with its parameters and latency in milliseconds.
        /// </summary>
        void TraceApiError(string appKey, string sdkVersion, string apiName, string url, Dictionary<string, string> parameters, double latency, string errorMessage);

        void Error(string message);

        void Error(string format, params object[] args);

        void Warn(string message);

        void Warn(string format, params object[] args);

        void Info(string message);

        void Info(string format, params object[] args);

        void Debug(string message);

        void Debug(string format, params object[] args);
    }
}
