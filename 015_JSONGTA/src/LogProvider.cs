/*
 * Loggers hold only a name, and each Log call reads the provider set at that moment. A logger made
 * before SetCurrentLogProvider therefore starts writing once a provider is set, and setting
 * another provider moves every existing logger over to it.
 */
using System;
using System.Diagnostics;

namespace JSON.GTA
{
    /// <summary>
    /// Hands out loggers of the provider the host set with SetCurrentLogProvider; without one,
    /// messages go nowhere.
    /// </summary>
    public static class LogProvider
    {
        private static ILogProvider _currentLogProvider;

        public static void SetCurrentLogProvider(ILogProvider logProvider)
        {
            _currentLogProvider = logProvider;
        }

        public static ILog GetLogger(string name)
        {
            return new LoggerExecutionWrapper(name);
        }

        /// <summary>
        /// A logger named after the class that calls this.
        /// </summary>
        public static ILog GetCurrentClassLogger()
        {
            // Frame 1 is the method that called GetCurrentClassLogger, and false skips file and
            // line information; that method's DeclaringType supplies the logger's name.
            var frame = new StackFrame(1, false);
            return GetLogger(frame.GetMethod().DeclaringType.FullName);
        }

        private class LoggerExecutionWrapper : ILog
        {
            private readonly string _name;

            public LoggerExecutionWrapper(string name)
            {
                _name = name;
            }

            public bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                // The field is copied into a local first, so the null check and the call use the
                // same provider even if another thread sets a new one in between.
                var provider = _currentLogProvider;
                if (provider == null)
                    return false;
                // GetLogger is asked again on every call, and the delegate it returns does the
                // writing and gives the result.
                return provider.GetLogger(_name)(logLevel, messageFunc, exception, formatParameters);
            }
        }
    }

    /// <summary>
    /// Info and Debug send a fixed message with no exception and drop Log's result.
    /// </summary>
    public static class LogExtensions
    {
        public static void Info(this ILog logger, string message)
        {
            logger.Log(LogLevel.Info, () => message);
        }

        public static void Debug(this ILog logger, string message)
        {
            logger.Log(LogLevel.Debug, () => message);
        }

    }
}
