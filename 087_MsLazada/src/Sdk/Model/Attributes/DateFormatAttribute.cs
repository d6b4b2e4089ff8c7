/*
 * Formats a DateTime with its UTC offset, such as +08:00 for that zone; anything else, including
 * null, yields an empty string.
 */
using System;

namespace Ms.Lazada.Sdk.Model.Attributes
{
    /// <summary>
    /// dateformat必须要以TimeZone格式+08:00
    /// </summary>
    public class DateFormatAttribute : DataFormatAttribute
    {
        public override string DataFormat(object obj)
        {
            if (obj is DateTime? || obj is DateTime)
            {
                return ((DateTime)obj).ToString("yyyy-MM-ddTHH:mm:sszzz");
            }
            return string.Empty;
        }
    }
}
