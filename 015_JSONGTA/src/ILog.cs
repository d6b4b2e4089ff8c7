/*
 * Log levels, plus a Logger delegate and an ILog interface with the same signature. The message
 * comes as a Func<string>, so an implementation can skip building the text.
 */
using System;

namespace JSON.GTA
{
    /// <summary>
    /// Levels rise from Trace (0) to Fatal (5).
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    public delegate bool Logger(
        LogLevel logLevel,
        Func<string> messageFunc,
        Exception exception = null,
        params object[] formatParameters);

    public interface ILog
    {
        bool Log(
            LogLevel logLevel,
            Func<string> messageFunc,
            Exception exception = null,
            params object[] formatParameters);
    }
}
