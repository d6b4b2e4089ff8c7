/*
 * Models one module of a product detail and converts between the module list and the detail's JSON
 * and preview html. CreateInstance parses the stored JSON into subclass instances by each module's
 * type, and ToConvertString writes them back under version 2.0.0. ConvertHtml renders one module
 * for a preview. Reading and writing share ReadImages and WriteImages, so images round-trip as url
 * and targetUrl pairs.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 商品详情的一个模块。详情以模块列表的 JSON 传给平台与存入数据库：
    /// {"version":"2.0.0","moduleList":[{"type":"html","html":{"content":...}},{"type":"image","images":[{"url":...}]},...]}
    /// </summary>
    public abstract class ProductDetailNew
    {
        /// <summary>
        /// The value written as the module's "type" in JSON, for example "text-image" for
        /// ProductDetailNewFroTextImage.
        /// </summary>
        public abstract string ModuleType { get; }

        public abstract NewMobileDetailType Type { get; }

        /// <summary>
        /// A copy of the module (its lists of pictures shared).
        /// </summary>
        public ProductDetailNew Copy()
        {
            return (ProductDetailNew)MemberwiseClone();
        }

        /// <summary>
        /// The module as html, for a preview of the detail.
        /// </summary>
        public string ConvertHtml()
        {
            var html = new System.Text.StringBuilder();
            // Html contents go in unchanged, while titles and texts are HTML-encoded; dynamic and
            // media modules match no branch and give an empty string.
            if (this is ProductDetailNewForHtml rich)
                html.Append(rich.Contents);
            else if (this is ProductDetailNewForText text)
                html.Append("<h3>").Append(System.Net.WebUtility.HtmlEncode(text.ContentTitle)).Append("</h3><p>").Append(System.Net.WebUtility.HtmlEncode(text.Content)).Append("</p>");
            else if (this is ProductDetailNewFroTextImage textImage)
            {
                html.Append("<h3>").Append(System.Net.WebUtility.HtmlEncode(textImage.ContentTitle)).Append("</h3><p>").Append(System.Net.WebUtility.HtmlEncode(textImage.Content)).Append("</p>");
                AppendImages(html, textImage.Images);
            }
            else if (this is ProductDetailNewForImge image)
                AppendImages(html, image.Images);
            return html.ToString();
        }

        private static void AppendImages(System.Text.StringBuilder html, MobileDetailForImageItem[] images)
        {
            // A null image array adds nothing.
            foreach (var item in images ?? new MobileDetailForImageItem[0])
                html.Append("<img src=\"").Append(item.ImgUrl).Append("\" style=\"width:100%\"/>");
        }

        /// <summary>
        /// 由模块列表 JSON 生成详情模块；空或无法识别的文字得到空列表。
        /// </summary>
        public static List<ProductDetailNew> CreateInstance(string detail)
        {
            var result = new List<ProductDetailNew>();
            if (string.IsNullOrWhiteSpace(detail))
                return result;
            JToken root;
            // Text that isn't JSON, such as <p>hi</p>, makes Parse throw; the exception is caught,
            // so the text falls through to the plain-html case below.
            try { root = JToken.Parse(detail); }
            catch (Newtonsoft.Json.JsonReaderException) { root = null; }
            // A JSON array or a JSON string is not an object either, so it too becomes one html
            // module holding the whole text.
            if (root == null || root.Type != JTokenType.Object)
            {
                // 旧数据只是一段 html
                result.Add(new ProductDetailNewForHtml { Contents = detail });
                return result;
            }
            // A missing moduleList yields an empty list, and the version field is not checked.
            foreach (var module in root["moduleList"] ?? new JArray())
            {
                // Module types other than the four below, such as dynamic or media, are skipped.
                switch ((string)module["type"])
                {
                    case "html":
                        result.Add(new ProductDetailNewForHtml { Contents = (string)module["html"]?["content"] });
                        break;
                    case "image":
                        result.Add(new ProductDetailNewForImge { Images = ReadImages(module["images"]) });
                        break;
                    // Several texts are joined with newlines: texts with contents a and b give
                    // Content a\nb, which ToConvertString later writes back as one text.
                    case "text":
                        result.Add(new ProductDetailNewForText
                        {
                            ContentTitle = (string)module["title"]?["content"],
                            Content = string.Join("\n", (module["texts"] ?? new JArray()).Select(t => (string)t["content"]))
                        });
                        break;
                    // Only the texts and images are read here, so ContentTitle stays null.
                    case "text-image":
                        result.Add(new ProductDetailNewFroTextImage
                        {
                            Text = string.Join("\n", (module["texts"] ?? new JArray()).Select(t => (string)t["content"])),
                            Images = ReadImages(module["images"])
                        });
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// 把详情模块写成模块列表 JSON。skipEmpty 为 true 时不写没有内容的模块。
        /// </summary>
        public static string ToConvertString(IEnumerable<ProductDetailNew> details, bool skipEmpty)
        {
            var modules = new JArray();
            foreach (var item in details ?? Enumerable.Empty<ProductDetailNew>())
            {
                // Each module starts with its ModuleType, so CreateInstance can pick the same
                // subclass again when reading.
                JObject module = new JObject { ["type"] = item.ModuleType };
                bool empty;
                if (item is ProductDetailNewForHtml html)
                {
                    module["html"] = new JObject { ["content"] = html.Contents };
                    empty = string.IsNullOrWhiteSpace(html.Contents);
                }
                else if (item is ProductDetailNewForImge image)
                {
                    module["images"] = WriteImages(image.Images);
                    empty = image.Images == null || image.Images.Length == 0;
                }
                else if (item is ProductDetailNewForText text)
                {
                    module["title"] = new JObject { ["content"] = text.ContentTitle };
                    module["texts"] = new JArray(new JObject { ["content"] = text.Content });
                    // A text module counts as empty only when both the text and the title are
                    // blank.
                    empty = string.IsNullOrWhiteSpace(text.Content) && string.IsNullOrWhiteSpace(text.ContentTitle);
                }
                else
                {
                    var textImage = (ProductDetailNewFroTextImage)item;
                    module["texts"] = new JArray(new JObject { ["content"] = textImage.Text });
                    module["images"] = WriteImages(textImage.Images);
                    // Empty only when the text is blank and there are no images; a module with
                    // images but no text is kept.
                    empty = string.IsNullOrWhiteSpace(textImage.Text) && (textImage.Images == null || textImage.Images.Length == 0);
                }
                // Example: an html module whose Contents is two spaces is dropped when skipEmpty
                // is true and written with that content when it is false.
                if (!(skipEmpty && empty))
                    modules.Add(module);
            }
            // Writes compact JSON with version first, for example
            // {"version":"2.0.0","moduleList":[]} for a null or empty list.
            return new JObject { ["version"] = "2.0.0", ["moduleList"] = modules }.ToString(Newtonsoft.Json.Formatting.None);
        }

        private static MobileDetailForImageItem[] ReadImages(JToken images)
        {
            // Missing images give an empty array, and a missing url or targetUrl key gives null.
            return (images ?? new JArray()).Select(i => new MobileDetailForImageItem { ImgUrl = (string)i["url"], TargetUrl = (string)i["targetUrl"] }).ToArray();
        }

        private static JArray WriteImages(MobileDetailForImageItem[] images)
        {
            // A null array writes an empty images list, matching what ReadImages returns for a
            // missing one.
            return new JArray((images ?? new MobileDetailForImageItem[0]).Select(i => new JObject { ["url"] = i.ImgUrl, ["targetUrl"] = i.TargetUrl }));
        }
    }
}
