/*
 * Gives selected images in a product's detail HTML a hyperlink. Process parses the HTML, EditNode
 * finds each img whose markup contains the chosen image source, and the edited document is
 * returned as inner HTML. An image already inside an <a> has that link's href and target
 * overwritten. Otherwise, the image is replaced by a new <a> element that wraps a copy of it. The
 * target is _blank when IsNewOpen is set and _self otherwise.
 */
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    using HtmlAgilityPack;
    using JSON.GTA.BatchEditBase;
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 添加详情里的图片超链接.
    /// </summary>
    class AddImageHttpsDetailProcessor : ProcessorBase<string, ImageHttpsInDetail>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddImageHttpsDetailProcessor"/> class.
        /// </summary>
        public AddImageHttpsDetailProcessor()
        {
        }

        public override string DataTemplateKey
        {
            get
            {
                return "AddImageHttpsDetailProcessor";
            }
        }

        public override string Title
        {
            get
            {
                return "指定图片新增超链接";
            }
        }

        protected override ImageHttpsInDetail GetArgumentDefault()
        {
            return new ImageHttpsInDetail();
        }

        protected override string Process(string value, ImageHttpsInDetail argument)
        {
            // Null or empty input is not parsed, and null is returned instead of the original
            // value.
            if (!string.IsNullOrEmpty(value))
            {
                HtmlDocument htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(value);
                EditNode(htmlDoc, argument);
                return htmlDoc.DocumentNode.InnerHtml;
            }

            return null;
        }

        private static void EditNode(HtmlDocument html, ImageHttpsInDetail argument)
        {
            // SelectNodes returns null when nothing matches, so a second query for direct img
            // children is tried, and the method returns if that finds nothing either.
            HtmlNodeCollection tableNodeCollection = html.DocumentNode.SelectNodes("//img");
            if (tableNodeCollection == null)
            {
                tableNodeCollection = html.DocumentNode.SelectNodes("img");
                if (tableNodeCollection == null || tableNodeCollection.Count < 1)
                {
                    return;
                }
            }

            for (int index = 0; index < tableNodeCollection.Count; index++)
            {
                HtmlNode item = tableNodeCollection[index];
                // Matching is a substring test on the element's markup, so the source text can
                // appear anywhere among the tag's attributes; an img's inner HTML is normally
                // empty, and the outer HTML carries the match.
                if (item.InnerHtml.ToString().Contains(argument.FindValue.Src) || item.OuterHtml.ToString().Contains(argument.FindValue.Src))
                {
                    if (item.Name == "img")
                    {
                        // An image that is already linked keeps its structure; only the parent
                        // anchor's attributes change.
                        if (item.ParentNode.Name == "a")
                        {
                            item.ParentNode.SetAttributeValue("href", argument.ReplaceValue);
                            if (argument.IsNewOpen)
                            {
                                item.ParentNode.SetAttributeValue("target", @"_blank");
                            }
                            else
                            {
                                item.ParentNode.SetAttributeValue("target", @"_self");
                            }
                        }
                        else
                        {
                            // A new <a> with a new <img> inside replaces the original node. The
                            // new img copies the id and all attributes of the original image.
                            HtmlNode hrefNode = new HtmlNode(HtmlNodeType.Element, html, index + 1);
                            HtmlNode imgNode = new HtmlNode(HtmlNodeType.Element, html, index + 2);
                            hrefNode.Name = "a";
                            hrefNode.SetAttributeValue("href", argument.ReplaceValue);
                            if (argument.IsNewOpen)
                            {
                                hrefNode.SetAttributeValue("target", @"_blank");
                            }
                            else
                            {
                                hrefNode.SetAttributeValue("target", @"_self");
                            }

                            // The copy takes the name, id, inner HTML and every attribute of the
                            // original, so the linked image renders the same as before.
                            imgNode.InnerHtml = item.InnerHtml;
                            imgNode.Name = item.Name;
                            imgNode.Id = item.Id;
                            foreach (var attribute in item.Attributes)
                            {
                                imgNode.SetAttributeValue(attribute.Name, attribute.Value);
                            }
                            hrefNode.AppendChild(imgNode);
                            // The new anchor takes the original image's place under the same
                            // parent, keeping its position among its siblings.
                            item.ParentNode.ReplaceChild(hrefNode, item);
                        }
                    }
                    else if (item.Name == "a")
                    {
                        // This branch writes href onto the parent of the matched node, and it sets
                        // target only when IsNewOpen is true.
                        item.ParentNode.SetAttributeValue("href", argument.ReplaceValue);

                        if (argument.IsNewOpen)
                        {
                            item.ParentNode.SetAttributeValue("target", @"_blank");
                        }
                    }
                }
            }
        }
    }
}
