using System.Collections.Generic;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.Views.ProductDetailsNew
{
    /// <summary>
    /// How a detail is read: WebToMobile turns a PC detail's html into mobile modules.
    /// </summary>
    public enum DetailExtractType
    {
        WebToMobile
    }

    /// <summary>
    /// Reads a detail's html into mobile modules: its pictures, in order, into image modules, its texts
    /// between them into text modules.
    /// </summary>
    public static class DetailHtmlAnalysis
    {
        /// <summary>
        /// imageWidth/imageHeight: a picture whose width or height attribute is smaller is left out (0: none is);
        /// withText false leaves the texts out.
        /// </summary>
        public static MobileDetail[] GetMobileDetails(string html, DetailExtractType type, int imageWidth, int imageHeight, bool withText)
        {
            var modules = new List<ProductDetailNew>();
            if (string.IsNullOrWhiteSpace(html))
                return new MobileDetail[0];
            var document = new HtmlDocument();
            document.LoadHtml(html);
            var images = new List<MobileDetailForImageItem>();
            foreach (var node in document.DocumentNode.Descendants())
            {
                if (node.Name == "img")
                {
                    var src = node.GetAttributeValue("src", null);
                    if (!string.IsNullOrWhiteSpace(src) && Fits(node, "width", imageWidth) && Fits(node, "height", imageHeight))
                        images.Add(new MobileDetailForImageItem { ImgUrl = src });
                }
                else if (withText && node.NodeType == HtmlNodeType.Text && node.ParentNode.Name != "script" && node.ParentNode.Name != "style")
                {
                    var text = WebUtility.HtmlDecode(node.InnerText).Trim();
                    if (text.Length == 0) continue;
                    if (images.Count > 0)
                    {
                        modules.Add(new ProductDetailNewForImge { Images = images.ToArray() });
                        images = new List<MobileDetailForImageItem>();
                    }
                    if (modules.LastOrDefault() is ProductDetailNewForText last)
                        last.Content += "\n" + text;
                    else
                        modules.Add(new ProductDetailNewForText { Content = text });
                }
            }
            if (images.Count > 0)
                modules.Add(new ProductDetailNewForImge { Images = images.ToArray() });
            return modules.Count == 0 ? new MobileDetail[0] : new[] { new MobileDetail { Modules = modules } };
        }

        private static bool Fits(HtmlNode img, string attribute, int minimum)
        {
            int size;
            return minimum <= 0 || !int.TryParse(img.GetAttributeValue(attribute, string.Empty).Replace("px", string.Empty), out size) || size >= minimum;
        }
    }
}
