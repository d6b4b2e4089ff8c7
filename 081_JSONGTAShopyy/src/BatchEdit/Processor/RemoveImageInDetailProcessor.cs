using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using JSON.GTA.BatchEditBase;
using JSON.GTA.CaptureData;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    class RemoveImageInDetailProcessor : TextProcessorBase<DetailImageInfo>
    {
        public RemoveImageInDetailProcessor()
            : base(true)
        {
            
        }
        public override string Title
        {
            get { return "移除指定图片"; }
        }

        public override string DataTemplateKey
        {
            get { return "RemoveImageInDetailProcessor"; }
        }
        protected override string Process(string value, DetailImageInfo argument)
        {
            if (value != null && value.IndexOf(argument.Src, StringComparison.OrdinalIgnoreCase) != -1)
            {
                var document = new HtmlDocument();
                document.LoadHtml(value);

                var imgNodes = GetElementByTagName(document.DocumentNode, "img");

                foreach (var imgNode in imgNodes)
                {
                    var srcAttribute = imgNode.Attributes["src"];
                    if(srcAttribute != null)
                    {
                        if(argument.Compare(srcAttribute.Value))
                        {
                            RemoeNode(imgNode);
                        }
                    }
                }
                return document.DocumentNode.OuterHtml;
            }
            return value;
        }
        private static void RemoeNode(HtmlNode node)
        {
            var current = node;
            var parent = current.ParentNode;
            while(parent != null && parent.NodeType != HtmlNodeType.Document && parent.InnerHtml.Trim() == current.OuterHtml)
            {
                current = parent;
                parent = current.ParentNode;
            }
            current.Remove();
        }

        /// <summary>
        /// 枚举查找元素，深度优先查找。
        /// </summary>
        /// <param name="node">开始枚举的节点。</param>
        /// <param name="tagName">查找元素名称。</param>
        /// <returns>返回找到的节点。</returns>
        public IEnumerable<HtmlNode> GetElementByTagName(HtmlNode node, string tagName)
        {
            var result = new List<HtmlNode>();
            if (node.Name.ToLower() == tagName.ToLower())
            {
                result.Add(node);
            }

            if (node.HasChildNodes)
            {
                foreach (var child in node.ChildNodes)
                {
                    result.AddRange(GetElementByTagName(child, tagName));
                }
            }
            return result;
        }

        protected override DetailImageInfo GetArgumentDefault()
        {
            return null;
        }
    }
}
