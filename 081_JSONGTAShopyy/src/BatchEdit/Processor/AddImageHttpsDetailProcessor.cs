using System;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.CaptureData;
using JSON.GTA.Entity;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    class AddImageHttpsDetailProcessor : TextProcessorBase<ImageHttpsInDetail>
    {
        public AddImageHttpsDetailProcessor(OnlineShop currentShop)
            : base(true)
        {
            CurrentShop = currentShop;
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get { return "指定图片新增超链接"; }
        }

        /// <summary>
        /// DataTemplateKey
        /// </summary>
        public override string DataTemplateKey
        {
            get { return "AddImageHttpsDetailProcessor"; }
        }
        protected override ImageHttpsInDetail GetArgumentDefault()
        {
            return new ImageHttpsInDetail();
        }
        protected override string Process(string value, ImageHttpsInDetail argument)
        {

            return AddImageHttpsDetailProcessor.GetMobileDetails(value, argument);
        }


        public static string GetMobileDetails(string detail, ImageHttpsInDetail argument)
        {
            var html = new HtmlAgilityPack.HtmlDocument();
            html.LoadHtml(detail);
            EditNode(html, argument);
            return html.DocumentNode.InnerHtml;
        }

        private static void EditNode(HtmlAgilityPack.HtmlDocument html, ImageHttpsInDetail argument)
        {
            var imgeNode = html.DocumentNode.SelectNodes("//img");
            if (imgeNode == null)
            {
                imgeNode = html.DocumentNode.SelectNodes("img");
                if (imgeNode == null || imgeNode.Count < 1)
                {
                    return;
                }
            }

            for (int i = 0; i < imgeNode.Count; i++)
            {
                var node = imgeNode[i];
                if (node.InnerHtml.ToString().Contains(argument.FindValue.Src) || node.OuterHtml.ToString().Contains(argument.FindValue.Src))
                {
                    if (node.Name == "img")
                    {
                        if (node.ParentNode.Name == "a")
                        {
                            node.ParentNode.SetAttributeValue("href", argument.ReplaceValue);
                        }
                        else
                        {
                            var nodeXPath = node.XPath;
                            var linkNode = new HtmlAgilityPack.HtmlNode(HtmlAgilityPack.HtmlNodeType.Element, html, i + 1);
                            var imageNode = new HtmlAgilityPack.HtmlNode(HtmlAgilityPack.HtmlNodeType.Element, html, i + 2);
                            linkNode.Name = "a";
                            linkNode.SetAttributeValue("href", argument.ReplaceValue);
                            imageNode.InnerHtml = node.InnerHtml;
                            imageNode.Name = node.Name;
                            imageNode.Id = node.Id;
                            foreach (var attribute in node.Attributes)
                            {
                                imageNode.SetAttributeValue(attribute.Name, attribute.Value);
                            }
                            linkNode.AppendChild(imageNode);
                            node.ParentNode.ReplaceChild(linkNode, node);
                            linkNode = null;
                            imageNode = null;
                        }
                    }
                    else if (node.Name == "a")
                    {
                        node.ParentNode.SetAttributeValue("href", argument.ReplaceValue);
                    }
                }
            }
        }
    }
}
