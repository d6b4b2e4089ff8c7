/*
 * Conditional string helpers: If returns the text or an empty string, and IfFormat formats with
 * one value only when the flag is true.
 */
namespace JSON.GTA.ERP.Common
{
    public static class StringExtension
    {
        public static string If(this string content, bool bl)
        {
            return bl ? content : string.Empty;
        }
        public static string IfFormat(this string content, bool bl, string formatValue)
        {
            return bl ? string.Format(content, formatValue) : "";
        }
    }
}
