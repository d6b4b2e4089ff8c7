/*
 * Formats a boxed DateTime as yyyy-MM-ddTHH:mm:ss followed by its UTC offset, such as +08:00; null
 * or any other type gives an empty string.
 */
using System;

namespace Ms.TikTok.Sdk.Model.Attributes
{
    /// <summary>
    /// 时间类型格式化
    /// </summary>
    public class DateFormatAttribute : DataFormatAttribute
    {
        public override string DataFormat(object obj)
        {
            return obj is DateTime? || obj is DateTime
                ? ((DateTime)obj).ToString("yyyy-MM-ddTHH:mm:sszzz")
                : string.Empty;
        }
    }
}
