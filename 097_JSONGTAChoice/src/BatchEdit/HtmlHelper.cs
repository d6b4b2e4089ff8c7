/*
 * Turns an HTML fragment into one normalized string, so that markup differing only in attribute
 * order, style declaration order or surrounding whitespace comes out the same. The public Format
 * parses the text with HtmlAgilityPack and hands the document node to the node-level Format, which
 * dispatches by node type. Elements go to FormatByElement, text is trimmed, and the document
 * node's children go to the collection overload, which concatenates each child's result.
 * FormatByElement recurses back through the collection overload for its children and uses
 * FormatStyle for the style attribute. Node types other than element, text and document, such as
 * comments, produce an empty string and so vanish from the output.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace JSON.GTA.Choice.BatchEdit
{
    static class HtmlHelper
    {
        public static string Format(string source)
        {
            HtmlDocument htmldo = new HtmlDocument();
            htmldo.LoadHtml(source);
            return Format(htmldo.DocumentNode);
        }

        /// <summary>
        /// 按类型对节点进行格式化
        /// </summary>
        /// <param name="node">要处理的节点</param>
        /// <returns>返回被加工的节点</returns>
        static string Format(HtmlNode node)
        {
            // Text is trimmed, so whitespace-only text between tags becomes empty: "<p> a
            // </p>\n<b> </b>" yields "<p>a</p><b></b>".
            switch (node.NodeType)
            {
                case HtmlNodeType.Element:
                    return FormatByElement(node);
                case HtmlNodeType.Text:
                    return node.InnerText.Trim();
                case HtmlNodeType.Document:
                    if (node.HasChildNodes)
                    {
                        return Format(node.ChildNodes);
                    }
                    else
                    {
                        return string.Empty;
                    }
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 元素进行格式化
        /// </summary>
        /// <param name="node">要处理的节点</param>
        /// <returns>返回被加工的节点</returns>
        private static string FormatByElement(HtmlNode node)
        {
            StringBuilder stb = new StringBuilder();

            stb.Append("<");
            stb.Append(node.Name);

            if (node.HasAttributes)
            {
                // Attributes are written in name order using the default string comparison, for
                // example class, then id, then style. Repeated names keep their parsed order
                // because OrderBy is stable.
                foreach (var attr in node.Attributes.OrderBy(a => a.Name))
                {
                    // The style name is matched case-insensitively, and its value is rebuilt by
                    // FormatStyle without HTML-encoding. Every other value goes through
                    // HtmlEncode, so title="a<b" is written as title="a&lt;b".
                    if (string.Compare("style", attr.Name, true) == 0)
                    {
                        stb.AppendFormat(" style=\"{0}\"", FormatStyle(attr.Value));
                    }
                    else
                    {
                        stb.AppendFormat(" {0}=\"{1}\"", attr.Name, HttpUtility.HtmlEncode(attr.Value));
                    }
                }
            }
            // Any child makes the element use an explicit end tag, even a single whitespace text
            // node that trims to nothing.
            if (node.HasChildNodes)
            {
                stb.Append(">");
                stb.Append(Format(node.ChildNodes));
                stb.Append("</");
                stb.Append(node.Name);
                stb.Append(">");
            }
            else
            {
                // A void element without children is written self-closing; any other, even an
                // empty div, keeps its end tag, for example <div></div>.
                if (HtmlNode.IsEmptyElement(node.Name))
                {
                    stb.Append("/>");
                }
                else
                {
                    stb.Append("></");
                    stb.Append(node.Name);
                    stb.Append(">");
                }
            }
            return stb.ToString();
        }

        /// <summary>
        /// 方式化样式列表并将关键字词按字母顺序排序
        /// </summary>
        /// <param name="style">样式文本</param>
        /// <returns></returns>
        private static string FormatStyle(string style)
        {
            // Null or blank style text, or text whose parts are all blank, yields an empty string,
            // which is then written as style="".
            if (!string.IsNullOrWhiteSpace(style))
            {
                List<KeyValuePair<string, string>> styles = new List<KeyValuePair<string, string>>();
                char splitChar = ';';
                char subSplitChar = ':';
                style.Split(splitChar).ToList().ForEach((s) =>
                    {
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            int index = s.IndexOf(subSplitChar);
                            if (index != -1)
                            {
                                string key;
                                if (index > 0)
                                {
                                    key = s.Substring(0, index).Trim();
                                }
                                else
                                {
                                    key = string.Empty;
                                }
                                string value = s.Substring(index + 1).Trim();
                                styles.Add(new KeyValuePair<string, string>(key, value));
                            }
                            else
                            {
                                styles.Add(new KeyValuePair<string, string>(s.Trim(), null));
                            }
                        }
                    });
                if (styles.Count > 0)
                {
                    StringBuilder stb = new StringBuilder();
                    // Declarations are sorted by key and rewritten without spaces, each ending in
                    // a semicolon: "width: 5px; color:red" becomes "color:red;width:5px;". Entries
                    // with a null value are written as the bare key with no separator after it.
                    foreach (var keyvalue in styles.OrderBy((d) => d.Key))
                    {
                        if (keyvalue.Value == null)
                        {
                            stb.Append(keyvalue.Key);
                        }
                        else
                        {
                            stb.Append(keyvalue.Key);
                            stb.Append(subSplitChar);
                            stb.Append(keyvalue.Value);
                            stb.Append(splitChar);
                        }
                    }
                    return stb.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 集合节点进行格式化
        /// </summary>
        /// <param name="nodes">要处理的节点</param>
        /// <returns>返回被加工的节点</returns>
        private static string Format(HtmlNodeCollection nodes)
        {
            // A null or empty collection gives an empty string; otherwise the children's results
            // are joined with nothing between them.
            if (nodes != null && nodes.Count > 0)
            {
                StringBuilder stb = new StringBuilder();

                foreach (var item in nodes)
                {
                    stb.Append(Format(item));
                }
                return stb.ToString();
            }
            return string.Empty;
        }
    }
}
