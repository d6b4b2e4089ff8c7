/*
 * Rewrites an HTML fragment into a normalized string using HtmlAgilityPack. Format(string) parses
 * the source and walks the node tree recursively. Elements are rebuilt with their attributes
 * sorted by name and their style declarations sorted by property, text is trimmed, and comments
 * and other node types are dropped. Fragments that differ only in attribute order, style order or
 * whitespace around text therefore come out as the same string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using HtmlAgilityPack;

namespace JSON.GTA.Shopyy.BatchEdit
{
    static class HtmlHelper
    {

        public static string Format(string source)
        {
            HtmlDocument document = new HtmlDocument();
            document.LoadHtml(source);
            return Format(document.DocumentNode);
        }

        /// <summary>
        /// Dispatches on node type. A document with no children, and any node that is neither an
        /// element nor text (such as a comment), yields an empty string.
        /// </summary>
        private static string Format(HtmlNode node)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Document:
                    if (node.HasChildNodes)
                    {
                        return Format(node.ChildNodes);
                    }
                    break;
                case HtmlNodeType.Element:
                    return FormatByElement(node);
                case HtmlNodeType.Text:
                    // Trimming removes the whitespace between tags, so text nodes that hold only
                    // whitespace disappear.
                    return node.InnerText.Trim();
                default:
                    return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes one element and its whole subtree. Example: &lt;img src="a.png" alt="x"&gt;
        /// becomes &lt;img alt="x" src="a.png"/&gt;.
        /// </summary>
        private static string FormatByElement(HtmlNode node)
        {
            StringBuilder buffer = new StringBuilder();
            {
                buffer.Append("<");
                buffer.Append(node.Name);
                if (node.HasAttributes)
                {
                    foreach (var att in from a in node.Attributes orderby a.Name select a)
                    {
                        if (string.Compare("style", att.Name, ignoreCase: true) == 0)
                        {
                            buffer.AppendFormat(" style=\"{0}\"", FormatStyle(att.Value));
                        }
                        else
                        {
                            // Values other than style go through HtmlEncode and are always written
                            // in double quotes, whatever quoting the source used.
                            buffer.AppendFormat(" {0}=\"{1}\"", att.Name, HttpUtility.HtmlEncode(att.Value));
                        }
                    }
                }
                if (node.HasChildNodes)
                {
                    buffer.Append(">");
                    buffer.Append(Format(node.ChildNodes));
                    buffer.Append("</");
                    buffer.Append(node.Name);
                    buffer.Append(">");
                }
                else
                {
                    // A void element without children is written self-closing; any other, for
                    // example <div></div>, keeps its end tag.
                    if (HtmlNode.IsEmptyElement(node.Name))
                    {
                        buffer.Append("/>");
                    }
                    else
                    {
                        buffer.Append("></");
                        buffer.Append(node.Name);
                        buffer.Append(">");
                    }
                }
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Splits a style value into name/value pairs and writes them sorted by name, each as
        /// name:value; with the spaces around names and values trimmed. Example: "color: red;
        /// font-size:12px" becomes "color:red;font-size:12px;". Only the first colon separates, so
        /// values may contain colons. An entry without a colon is written as its bare text with no
        /// semicolon after it, and an empty or blank style gives an empty string.
        /// </summary>
        private static string FormatStyle(string style)
        {
            if (!string.IsNullOrWhiteSpace(style))
            {
                List<KeyValuePair<string, string>> kvs = new List<KeyValuePair<string, string>>();
                const char seg = ';';
                const char splite = ':';
                foreach (var part in style.Split(new char[] { seg }))
                {
                    if (!string.IsNullOrWhiteSpace(part))
                    {
                        var index = part.IndexOf(splite);
                        if (index != -1)
                        {
                            string key;
                            if (index > 0)
                            {
                                key = part.Substring(0, index).Trim();
                            }
                            else
                            {
                                key = string.Empty;
                            }
                            string value = part.Substring(index + 1).Trim();
                            kvs.Add(new KeyValuePair<string, string>(key, value));
                        }
                        else
                        {
                            kvs.Add(new KeyValuePair<string, string>(part.Trim(), null));
                        }
                    }
                }
                if (kvs.Count > 0)
                {
                    StringBuilder buffer = new StringBuilder();
                    foreach (var kv in from d in kvs orderby d.Key select d)
                    {
                        if (kv.Value == null)
                        {
                            buffer.Append(kv.Key);
                        }
                        else
                        {
                            buffer.Append(kv.Key);
                            buffer.Append(splite);
                            buffer.Append(kv.Value);
                            buffer.Append(seg);
                        }
                    }
                    return buffer.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Joins the formatted nodes with no separator; a null or empty collection gives an empty
        /// string.
        /// </summary>
        private static string Format(HtmlNodeCollection nodes)
        {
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
