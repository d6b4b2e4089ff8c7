/*
 * Three routed UI commands for maximizing, minimizing and resizing a window. Each property creates
 * its command on first read and keeps it in a static field, so every later read returns the same
 * instance that bindings and command sources compare against.
 */
using System.Windows;
using System.Windows.Input;

namespace JSON.GTA.Commands
{
    /// <summary>
    /// 窗口命令
    /// </summary>
    public static class WindowCommands
    {
        private static RoutedUICommand _maximized;

        /// <summary>
        /// 最大化
        /// </summary>
        public static RoutedUICommand Maximized
        {
            get
            {
                // The first argument is the display text and the second is the command name, with
                // Window as the owner type.
                if (_maximized == null)
                {
                    _maximized = new RoutedUICommand("最大化", "Maximized", typeof(Window));
                }

                return _maximized;
            }
        }

        private static RoutedUICommand _minimized;

        /// <summary>
        /// 最小化
        /// </summary>
        public static RoutedUICommand Minimized
        {
            get
            {
                if (_minimized == null)
                {
                    _minimized = new RoutedUICommand("最小化", "Minimized", typeof(Window));
                }

                return _minimized;
            }
        }

        private static RoutedUICommand _resize;

        /// <summary>
        /// 还原大小
        /// </summary>
        public static RoutedUICommand Resize
        {
            get
            {
                if (_resize == null)
                {
                    _resize = new RoutedUICommand("改变大小", "ReSize", typeof(Window));
                }

                return _resize;
            }
        }
    }
}
