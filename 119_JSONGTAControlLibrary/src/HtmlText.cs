using System.Net;
using System.Text.RegularExpressions;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Messages carry simple HTML (&lt;br/&gt;, &lt;b&gt;, &lt;font&gt;); the message window shows their text.
    /// </summary>
    internal static class HtmlText
    {
        public static string ToPlain(string html)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            var text = Regex.Replace(html, @"<br\s*/?>|</p>", "\r\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]+>", string.Empty);
            return WebUtility.HtmlDecode(text);
        }
    }
}
