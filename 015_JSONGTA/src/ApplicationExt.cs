/*
 * Tells whether the caller runs on the thread that owns the WPF application's dispatcher, by
 * comparing managed thread IDs.
 */
using System.Windows;

namespace JSON.GTA
{
    /// <summary>
    /// 扩展WPF中的Application类
    /// </summary>
    public static class ApplicationExt
    {
        public static bool IsUIThread(this Application application)
        {
            return application.Dispatcher.Thread.ManagedThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
    }
}
