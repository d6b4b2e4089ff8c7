/*
 * Writes and reads clipboard text through Windows Forms. Failures are caught, and the Win32
 * CloseClipboard is called before the next attempt or before giving up.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 剪贴板操作工具类。
    /// </summary>
    public static class ClipboardUtility
    {
        /// <summary>
        /// Called after a failed clipboard call so that a clipboard left open does not block the
        /// next attempt.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public extern static bool CloseClipboard();

        /// <summary>
        /// 将文本复制到剪切板。
        /// </summary>
        /// <param name="val">需要复制的文本。</param>
        /// <returns>指示操作是否成功。</returns>
        public static bool SetText(string val)
        {
            // Null returns false without touching the clipboard, and text that is only whitespace
            // clears it. Up to five attempts are made before false is returned.
            if (val != null)
            {
                for (var i = 0; i < 5; i++)
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(val))
                        {
                            Clipboard.Clear();
                        }
                        else
                        {
                            Clipboard.SetText(val);
                        }
                        return true;
                    }
                    catch
                    {
                        ClipboardUtility.CloseClipboard();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取剪贴板文本。
        /// </summary>
        public static string GetText()
        {
            try
            {
                // A failure returns an empty string, the same value Clipboard.GetText gives when
                // no text is present.
                return Clipboard.GetText();
            }
            catch
            {
                ClipboardUtility.CloseClipboard();
            }
            return string.Empty;
        }
    }

}
