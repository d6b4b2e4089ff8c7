/*
 * Reformats an HTML fragment into a normalized string so that equivalent markup compares equal.
 * The public Format parses the text with HtmlAgilityPack and hands the root node to the private
 * node overload. That overload recurses through the collection overload for child lists and
 * through FormatByElement for tags. Along the way, attributes are sorted by name and style
 * declarations are sorted by property. Text is trimmed, and node types other than document,
 * element and text are dropped. No state is shared, so the helper can be called from anywhere.
 */
namespace JSON.GTA.Arise.BatchEdit
{
    using HtmlAgilityPack;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Web;

    /// <summary>
    /// 静态类,用于处理Html文本.
    /// </summary>
    static class HtmlHelper
    {
        /// <summary>
        /// 格式化Html字符串.
        /// 字段自动按照字母顺序排列,去除首尾空行.
        /// </summary>
        /// <param name="source">要格式化的html字符串.</param>
        /// <returns>格式化后的html字符串.</returns>
        public static string Format(string source)
        {
            // Parsing is lenient, so malformed input still yields a tree rather than an exception.
            HtmlDocument html = new HtmlDocument();
            html.LoadHtml(source);

            return Format(html.DocumentNode);
        }

        private static string Format(HtmlNode node)
        {
            // Only document, element and text nodes produce output; comments and any other node
            // type fall to the default branch and vanish from the result.
            switch (node.NodeType)
            {
                case HtmlNodeType.Document:
                    // A document with no children, as parsed from an empty string, formats to an
                    // empty string.
                    if (node.HasChildNodes)
                    {
                        return Format(node.ChildNodes);
                    }
                    else
                    {
                        return string.Empty;
                    }
                case HtmlNodeType.Element:
                    return FormatByElement(node);
                case HtmlNodeType.Text:
                    // Trimming each text node removes the whitespace between tags, so "<p> a
                    // </p>\n<br>" becomes "<p>a</p><br/>".
                    return node.InnerText.Trim();
                default:
                    return string.Empty;
            }
        }

        private static string FormatByElement(HtmlNode node)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<");
            builder.Append(node.Name);

            if (node.HasAttributes)
            {
                // Attributes are emitted in name order, so class="x" id="y" and id="y" class="x"
                // produce the same output.
                foreach (var attr in node.Attributes.OrderBy(a => { return a.Name; }))
                {
                    // The comparison ignores case, but the attribute is always rewritten with the
                    // lowercase name "style".
                    if (string.Compare("style", attr.Name, true) == 0)
                    {
                        builder.AppendFormat(" style=\"{0}\"", FormatStyle(attr.Value));
                    }
                    else
                    {
                        // Every non-style value is HTML-encoded before being placed inside double
                        // quotes.
                        builder.AppendFormat(" {0}=\"{1}\"", attr.Name, HttpUtility.HtmlEncode(attr.Value));
                    }
                }
            }

            if (node.HasChildNodes)
            {
                builder.Append(">");
                builder.Append(Format(node.ChildNodes));
                builder.Append("</");
                builder.Append(node.Name);
                builder.Append(">");
            }
            else
            {
                // A void element with no children is written self-closed; any other empty element,
                // such as <p></p>, keeps an explicit end tag.
                if (HtmlNode.IsEmptyElement(node.Name))
                {
                    builder.Append("/>");
                }
                else
                {
                    builder.Append("></");
                    builder.Append(node.Name);
                    builder.Append(">");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Splits the declarations on ';' and each one at its first ':', trims both sides, and
        /// re-joins them sorted by key with a ';' after each. For example, "font-size: 12px;
        /// color:red" becomes "color:red;font-size:12px;".
        /// </summary>
        private static string FormatStyle(string style)
        {
            if (!string.IsNullOrWhiteSpace(style))
            {
                List<KeyValuePair<string, string>> styleList = new List<KeyValuePair<string, string>>();
                char row = ';';
                char keyValue = ':';

                var rows = style.Split(row);

                foreach (var r in rows)
                {
                    if (!string.IsNullOrWhiteSpace(r))
                    {
                        var index = r.IndexOf(keyValue);

                        if (index != -1)
                        {
                            string key;
                            // A row that starts with ':' gets an empty key, which sorts ahead of
                            // all others.
                            if (index > 0)
                            {
                                key = r.Substring(0, index).Trim();
                            }
                            else
                            {
                                key = string.Empty;
                            }

                            var val = r.Substring(index + 1).Trim();

                            styleList.Add(new KeyValuePair<string, string>(key, val));
                        }
                        else
                        {
                            // A row without ':' is stored with a null value, and the output loop
                            // writes it as its bare trimmed text.
                            styleList.Add(new KeyValuePair<string, string>(r.Trim(), null));
                        }
                    }
                }

                if (styleList.Count > 0)
                {
                    StringBuilder styleBuilder = new StringBuilder();

                    foreach (var item in styleList.OrderBy(d => d.Key))
                    {
                        if (item.Value == null)
                        {
                            styleBuilder.Append(item.Key);
                        }
                        else
                        {
                            styleBuilder.Append(item.Key);
                            styleBuilder.Append(keyValue);
                            styleBuilder.Append(item.Value);
                            styleBuilder.Append(row);
                        }
                    }

                    return styleBuilder.ToString();
                }
            }

            // A null or whitespace style, or one made only of empty rows, yields an empty string,
            // so the attribute is written as style="".
            return string.Empty;
        }

        private static string Format(HtmlNodeCollection nodes)
        {
            // A null or empty child list formats to an empty string; otherwise the children are
            // concatenated in document order with no separators.
            if (nodes != null && nodes.Count > 0)
            {
                StringBuilder builder = new StringBuilder();

                foreach (var node in nodes)
                {
                    builder.Append(Format(node));
                }

                return builder.ToString();
            }

            return string.Empty;
        }
    }
}
