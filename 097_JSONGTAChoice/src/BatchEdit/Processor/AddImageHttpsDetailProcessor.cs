/*
 * Adds or updates a link on detail images whose address matches a given source, for the web and/or
 * mobile detail of one locale. The locale-level Convert finds that locale's DeTailLocale, runs the
 * list-level Convert on the selected detail kinds and stores the results, adding a locale entry
 * when none exists. The list-level Convert goes through GetMobileDetails, which rewrites HTML
 * detail blocks with EditNode and sets the target address on matching image blocks. Process hands
 * the locale/detail pair to the inherited Convert overload.
 */
using HtmlAgilityPack;
using JSON.GTA.Ali.BatchEdit.Processor;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 图片添加链接处理器
    /// </summary>
    class AddImageHttpsDetailProcessor : DetailMultilingual<ImageHttpsInDetailDetailProcessor>
    {
        public AddImageHttpsDetailProcessor(JSON.GTA.Entity.OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
        }

        public override void Convert(List<DeTailLocale> values, Locale locale, ImageHttpsInDetailDetailProcessor argument)
        {
            // Web and mobile are handled independently. When the locale had no entry, the web pass
            // creates it and the mobile pass then finds and fills that same entry.
            if (argument.IsWebDetail)
            {
                // The null-conditional lookup lets a missing locale pass null into the list-level
                // Convert, and the result is stored back in either case.
                var webdetail = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.WebDetail, argument);
                if (values.FirstOrDefault(o => o.LocaleType == locale) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).WebDetail = webdetail;
                }
                else
                {
                    values.Add(new DeTailLocale
                    {
                        LocaleType = locale,
                        WebDetail = webdetail,
                    });
                }
            }

            if (argument.IsMobileDetail)
            {
                var mobileDetail = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.MobileDetail, argument);
                if (values.FirstOrDefault(o => o.LocaleType == locale) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).MobileDetail = mobileDetail;
                }
                else
                {
                    values.Add(new DeTailLocale
                    {
                        LocaleType = locale,
                        MobileDetail = mobileDetail,
                    });
                }
            }
        }

        /// <summary>
        /// 当前页面所属的店铺
        /// </summary>
        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        public override string Title
        {
            get { return "指定图片新增超链接"; }
        }

        public override string DataTemplateKey
        {
            get { return "AddImageHttpsDetailProcessor"; }
        }

        protected override ImageHttpsInDetailDetailProcessor GetArgumentDefault()
        {
            return new ImageHttpsInDetailDetailProcessor();
        }

        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, ImageHttpsInDetailDetailProcessor argument)
        {
            return GetMobileDetails(value, argument);
        }

        /// <summary>
        /// Edits the items in place and returns the same list. Image blocks match when ImgUrl
        /// exactly equals FindValue.Src, whereas HTML blocks use substring matching in EditNode.
        /// </summary>
        public static List<ProductDetailNew> GetMobileDetails(List<ProductDetailNew> detail, ImageHttpsInDetailDetailProcessor argument)
        {
            if (detail.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in detail)
                {
                    if (item is ProductDetailNewForHtml)
                    {
                        ProductDetailNewForHtml htmldetail = item as ProductDetailNewForHtml;
                        // HTML blocks with null or empty Contents are left as they are. Otherwise
                        // Contents is replaced with the re-serialized markup of the edited
                        // document.
                        if (!string.IsNullOrEmpty(htmldetail.Contents))
                        {
                            HtmlDocument html = new HtmlDocument();
                            html.LoadHtml(htmldetail.Contents);
                            EditNode(html, argument.imageUrl);
                            htmldetail.Contents = html.DocumentNode.InnerHtml;
                        }
                    }
                    if (item is ProductDetailNewFroTextImage)
                    {
                        ProductDetailNewFroTextImage textandimge = item as ProductDetailNewFroTextImage;
                        if (textandimge.Images.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var image in textandimge.Images)
                            {
                            }
                        }
                    }
                    if (item is ProductDetailNewForImge)
                    {
                        ProductDetailNewForImge imge = item as ProductDetailNewForImge;
                        if (imge.Images.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var image in imge.Images)
                            {
                                if (image.ImgUrl == argument.imageUrl.FindValue.Src)
                                {
                                    image.TargetUrl = argument.imageUrl.ReplaceValue;
                                }
                            }
                        }
                    }
                }
            }
            return detail;
        }

        private static void EditNode(HtmlDocument html, ImageHttpsInDetail argument)
        {
            // All img elements anywhere in the document are collected first, with a fallback to
            // direct img children of the document node. When neither finds any, the markup is left
            // unchanged.
            var nodes = html.DocumentNode.SelectNodes("//img");
            if (nodes == null)
            {
                nodes = html.DocumentNode.SelectNodes("img");
                if (nodes == null || nodes.Count < 1)
                {
                    return;
                }
            }

            // The matched nodes were gathered before the loop, so replacing an image in the tree
            // below does not change which nodes are visited.
            for (int i = 0; i < nodes.Count; i++)
            {
                HtmlNode node = nodes[i];
                if (node.InnerHtml.ToString().Contains(argument.FindValue.Src) ||
                    node.OuterHtml.ToString().Contains(argument.FindValue.Src))
                {
                    if (node.Name == "img")
                    {
                        // An image already inside a link keeps its element, and only the link's
                        // href and target are overwritten. Target is set to _blank when IsNewOpen
                        // is set and to _self otherwise.
                        if (node.ParentNode.Name == "a")
                        {
                            node.ParentNode.SetAttributeValue("href", argument.ReplaceValue);
                            if (argument.IsNewOpen)
                            {
                                node.ParentNode.SetAttributeValue("target", "_blank");
                            }
                            else
                            {
                                node.ParentNode.SetAttributeValue("target", "_self");
                            }
                        }
                        else
                        {
                            // Otherwise the image is wrapped. A new a element carrying href and
                            // target gets a copy of the image as its child, and this link takes
                            // the image's place under the same parent, so <img src=x> becomes <a
                            // href=... target=...><img src=x></a>.
                            var xpath = node.XPath;
                            // The new <a> is given the same attributes; the new img copies the
                            // name, id and all attributes of the original image.
                            HtmlNode parent = new HtmlNode(HtmlNodeType.Element, html, i + 1);
                            HtmlNode newnode = new HtmlNode(HtmlNodeType.Element, html, i + 2);
                            parent.Name = "a";
                            parent.SetAttributeValue("href", argument.ReplaceValue);
                            if (argument.IsNewOpen)
                            {
                                parent.SetAttributeValue("target", "_blank");
                            }
                            else
                            {
                                parent.SetAttributeValue("target", "_self");
                            }
                            newnode.InnerHtml = node.InnerHtml;
                            newnode.Name = node.Name;
                            newnode.Id = node.Id;
                            foreach (var attribute in node.Attributes)
                            {
                                newnode.SetAttributeValue(attribute.Name, attribute.Value);
                            }
                            parent.AppendChild(newnode);
                            node.ParentNode.ReplaceChild(parent, node);
                            parent = null;
                            newnode = null;
                        }
                    }
                    else if (node.Name == "a")
                    {
                        node.ParentNode.SetAttributeValue("href", argument.ReplaceValue);
                        if (argument.IsNewOpen)
                        {
                            node.ParentNode.SetAttributeValue("target", "_blank");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the inherited Convert overload that takes the pair of locale detail
        /// collection and locale.
        /// </summary>
        protected override KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value, ImageHttpsInDetailDetailProcessor argument)
        {
            return Convert(value, argument);
        }
    }
}
