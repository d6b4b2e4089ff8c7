/*
 * Rewrites an HTML fragment into a normalized string using HtmlAgilityPack. Elements are
 * re-emitted with their attributes sorted by name; style declarations are parsed and sorted by
 * property; text is trimmed; comments and other node kinds are dropped. Elements with no children
 * are written in self-closing form, so both <br> and <p></p> become <br/> and <p/>. Whitespace
 * between tags disappears, because whitespace-only text trims to an empty string.
 */
using HtmlAgilityPack;
using System.Linq;
using System.Text;
using System.Web;

namespace JSON.GTA.Jumia.BatchEdit
{
    internal static class HtmlHelper
    {
        public static string Format(string source)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(source);
            return Format(doc.DocumentNode);
        }

        private static string Format(HtmlNode node)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Document:
                    if (node.HasChildNodes) return Format(node.ChildNodes);
                    return string.Empty;
                case HtmlNodeType.Element:
                    return FormatByElement(node);
                case HtmlNodeType.Text:
                    return node.InnerText.Trim();
                default:
                    return string.Empty;
            }
        }

        private static string FormatByElement(HtmlNode node)
        {
            var sb = new StringBuilder();
            sb.Append("<");
            sb.Append(node.Name);
            if (node.HasAttributes)
            {
                // Sorting makes attribute order irrelevant. Ordinary attribute values are
                // HTML-encoded, while the style value is written as produced by FormatStyle,
                // without encoding.
                foreach (var item in node.Attributes.OrderBy(a=>a.Name))
                {
                    if (string.Compare("style", item.Name, true) == 0)
                    {
                        sb.AppendFormat(" style=\"{0}\"", FormatStyle(item.Value));
                    }
                    else
                    {
                        sb.AppendFormat(" {0}=\"{1}\"", item.Name, HttpUtility.HtmlEncode(item.Value));
                    }
                }
            }
            if (node.HasChildNodes)
            {
                sb.Append(">");
                sb.Append(Format(node.ChildNodes));
                sb.Append("</");
                sb.Append(node.Name);
                sb.Append(">");
            }
            else
            {
                sb.Append("/>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits the style on ';' and each entry at its first ':', trims both parts and sorts by
        /// property name. Example: "width: 10px; color: red" gives "color:red;width:10px;". An
        /// entry "a:b:c" keeps "b:c" as its value; an entry with no colon is written bare, with no
        /// trailing ';'. Blank input yields an empty string.
        /// </summary>
        private static string FormatStyle(string style)
        {
            if (!string.IsNullOrWhiteSpace(style))
            {
                var properties = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
                const char dotComma = ';';
                const char colon = ':';
                foreach (var item in style.Split(dotComma))
                {
                    if (!string.IsNullOrWhiteSpace(item))
                    {
                        var index = item.IndexOf(colon);
                        if (index != -1)
                        {
                            string property;
                            // A leading colon, as in ":red", produces an empty property name
                            // rather than being skipped.
                            if (index > 0)
                            {
                                property = item.Substring(0, index).Trim();
                            }
                            else
                            {
                                property = string.Empty;
                            }
                            var value = item.Substring(index + 1).Trim();
                            properties.Add(new System.Collections.Generic.KeyValuePair<string, string>(property, value));
                        }
                        else
                        {
                            properties.Add(new System.Collections.Generic.KeyValuePair<string, string>(item.Trim(), null));
                        }
                    }
                }
                if (properties.Count > 0)
                {
                    var sb = new StringBuilder();
                    foreach (var item in properties.OrderBy(d=>d.Key))
                    {
                        if (item.Value == null)
                        {
                            sb.Append(item.Key);
                        }
                        else
                        {
                            sb.Append(item.Key);
                            sb.Append(colon);
                            sb.Append(item.Value);
                            sb.Append(dotComma);
                        }
                    }
                    return sb.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Concatenates the formatted children in document order; a null or empty collection yields
        /// an empty string.
        /// </summary>
        private static string Format(HtmlNodeCollection nodes)
        {
            if (nodes != null && nodes.Count > 0)
            {
                var sb = new StringBuilder();
                foreach (var node in nodes)
                {
                    sb.Append(Format(node));
                }
                return sb.ToString();
            }
            return string.Empty;
        }
    }
}
