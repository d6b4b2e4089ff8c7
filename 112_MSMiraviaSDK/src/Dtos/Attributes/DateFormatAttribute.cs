/*
 * Formats a boxed DateTime as an ISO-style timestamp with its UTC offset; any other value,
 * including null, yields an empty string.
 */
using System;

namespace MS.Miravia.SDK.Dtos.Attributes
{
    public class DateFormatAttribute:DataFormatAttribute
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
