using System.Windows.Input;

namespace JSON.GTA.Commands
{
    /// <summary>
    /// 水印类
    /// </summary>
    public static class Watermark
    {
        /// <summary>
        /// 添加
        /// </summary>
        public readonly static RoutedUICommand Add
            = new RoutedUICommand("Add", "Add", typeof(Watermark));

        /// <summary>
        /// 删除
        /// </summary>
        public readonly static RoutedUICommand Remove
            = new RoutedUICommand("Remove", "Remove", typeof(Watermark));

        /// <summary>
        /// 水印切换
        /// </summary>
        public readonly static RoutedUICommand Toggle
            = new RoutedUICommand("Toggle", "Toggle", typeof(Watermark));

        /// <summary>
        /// 翻译
        /// </summary>
        public readonly static RoutedUICommand Translation
            = new RoutedUICommand("Translation", "Translation", typeof(Watermark));
    }
}
