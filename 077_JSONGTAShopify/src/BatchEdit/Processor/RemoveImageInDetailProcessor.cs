/*
 * Removes from HTML every img element whose src is accepted by the argument's Compare method,
 * together with any wrappers that hold only that image. A case-insensitive substring search for
 * the argument's Src comes first, and parsing is skipped when that search fails. Otherwise the
 * text is parsed with HtmlAgilityPack, every img node is collected recursively, and each matching
 * node is detached before the document is written back out as HTML.
 */
using JSON.GTA.BatchEditBase;
using System;
using JSON.GTA.Shopyy.BatchEdit;
using System.Diagnostics;
using System.Web;

namespace JSON.GTA.Shopify.BatchEdit.Processor
{
    /// <summary>
    ///     移除图片的文本处理器。
    /// </summary>
    internal class RemoveImageInDetailProcessor : TextProcessorBase<DetailImageInfo>
    {


        /// <summary>
        ///     初始化一个文本处理器实例。
        /// </summary>
        public RemoveImageInDetailProcessor()
            : base(true)
        {
        }

        public override string Title { get { return "移除指定图片"; } }

        /// <summary>
        ///     获取处理文本的编辑控件的数据模板键值。
        /// </summary>
        public override string DataTemplateKey { get { return "RemoveImageInDetailProcessor"; } }


        /// <summary>
        ///     获取完成对于的文本处理逻辑。
        /// </summary>
        /// <param name="value"> 操作前的值。 </param>
        /// <param name="argument"> 记录有对文本做处理需要的信息。 </param>
        /// <returns> 操作后的值。 </returns>
        protected override string Process(string value, DetailImageInfo argument)
        {
            // A null value is returned unchanged. The argument is read here, so it must be set to
            // a real DetailImageInfo before Process runs.
            if (value is object && -1 != value.IndexOf(argument.Src, StringComparison.OrdinalIgnoreCase))
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(value);
                // GetElementByTagName returns a finished list, so detaching nodes inside the loop
                // does not disturb the enumeration.
                foreach (var imgNode in GetElementByTagName(doc.DocumentNode, "img"))
                {
                    var srcAttribute = imgNode.Attributes["src"];
                    if (srcAttribute is object && argument.Compare(srcAttribute.Value))
                    {
                        RemoeNode(imgNode);
                    }
                }


                return doc.DocumentNode.OuterHtml;

            }
            return value;
        }

        static void RemoeNode(HtmlAgilityPack.HtmlNode node)
        {
            var current = node;
            var parent = current.ParentNode;
            // The climb continues while the parent's trimmed inner HTML is exactly the current
            // node's outer HTML, meaning the parent wraps nothing else. For a p that holds only an
            // a around the img, the whole p is removed. The climb stops below the document node,
            // so the root is never removed.
            while (parent is object && parent.NodeType != HtmlAgilityPack.HtmlNodeType.Document && parent.InnerHtml.Trim() == current.OuterHtml)
            {
                current = parent;
                parent = current.ParentNode;
            }

            current.Remove();
        }

        public System.Collections.Generic.IEnumerable<HtmlAgilityPack.HtmlNode> GetElementByTagName(HtmlAgilityPack.HtmlNode node, string tagName)
        {
            // Collects nodes depth-first in pre-order, starting with the given node itself, and
            // compares tag names without regard to case.
            var result = new System.Collections.Generic.List<HtmlAgilityPack.HtmlNode>();

            // base
            if (node.Name.ToLower() == tagName.ToLower())
                result.Add(node);

            // recurse
            if (node.HasChildNodes)
                foreach (HtmlAgilityPack.HtmlNode child in node.ChildNodes)
                    result.AddRange(this.GetElementByTagName(child, tagName));

            return result;
        }

        /// <summary>
        ///     获取参数的默认值。
        /// </summary>
        /// <returns> 参数的默认值。 </returns>
        protected override DetailImageInfo GetArgumentDefault()
        {
            // The default argument is null, so a DetailImageInfo has to be set before the
            // processor is applied.
            return null;
        }
    }
}
