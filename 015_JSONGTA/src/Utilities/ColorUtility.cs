/*
 * Converts a colour code string to a Color, falling back to opaque black when the input is empty
 * or cannot be parsed.
 */
using System;
using System.Drawing;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 颜色帮助类。
    /// </summary>
    public class ColorUtility
    {
        /// <summary>
        /// 将字符串颜色代码转换为System.Drawing.Color类型。
        /// </summary>
        /// <param name="strHxColor">字符串颜色代码。</param>
        public static Color ToColor(string strHxColor)
        {
            try
            {
                if (strHxColor.Length == 0)
                {
                    return Color.FromArgb(0, 0, 0);
                }
                // Expects a leading character followed by four hex pairs in alpha, red, green,
                // blue order, so #80FF0000 gives alpha 128 and red 255. A shorter string or null
                // throws inside the try and yields black.
                return Color.FromArgb(Int32.Parse(strHxColor.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                    Int32.Parse(strHxColor.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                    Int32.Parse(strHxColor.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                    Int32.Parse(strHxColor.Substring(7, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            catch
            {
                return Color.FromArgb(0, 0, 0);
            }
        }
    }
}
