/*
 * Removes from the chosen locale's web and/or mobile detail every image whose URL contains the
 * path of any of the argument's image URLs. The public Convert locates or creates the locale's
 * entry and stores back the result of the list-level Convert for each selected part. For each item
 * and each non-null image entry, HTML contents are parsed with HtmlAgilityPack, matching img
 * elements are cut out through RemoeNode together with any wrappers that hold nothing else, and
 * the HTML is rewritten; image arrays are filtered through DetailImages. Items are changed in
 * place and the same list is returned.
 */
using HtmlAgilityPack;
using JSON.GTA.Ali.BatchEdit.Processor;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 移除指定图片
    /// </summary>
    internal class RemoveImageInDetailProcessor : DetailMultilingual<DetailImageInfoImageInDetailProcessor>
    {
        public RemoveImageInDetailProcessor()
        {
        }
        public override string Title
        {
            get
            {
                return "移除指定图片";
            }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "RemoveImageInDetailProcessor";
            }
        }

        public override void Convert(List<DeTailLocale> values, Locale locale, DetailImageInfoImageInDetailProcessor argument)
        {
            if (argument.IsWebDetail)
            {
                var result = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.WebDetail, argument);
                if (values?.FirstOrDefault(o => o.LocaleType == locale) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).WebDetail = result;
                }
                else
                {
                    values.Add(new DeTailLocale()
                    {
                        LocaleType = locale,
                        WebDetail = result,
                    });
                }
            }
            if (argument.IsMobileDetail)
            {
                var result2 = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.MobileDetail, argument);
                if (values?.FirstOrDefault(o => o.LocaleType == locale) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).MobileDetail = result2;
                }
                else
                {
                    values.Add(new DeTailLocale()
                    {
                        LocaleType = locale,
                        MobileDetail = result2
                    });
                }
            }
        }

        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, DetailImageInfoImageInDetailProcessor argument)
        {
            if (value.IsEmptyAndGreaterThanZero()) 
            {
                foreach (var item in value) 
                {
                    // This test depends only on the argument, not on the item; null entries are
                    // skipped, so the default argument, which holds just a null, leaves every item
                    // untouched.
                    if (argument.imageUrls.Where(o=>o != null).IsEmptyAndGreaterThanZero()) 
                    {
                        foreach (var CategoryImageInfo in argument.imageUrls.Where(o => o != null))
                        {
                            if (item is ProductDetailNewForHtml)
                            {
                                var forHtml = item as ProductDetailNewForHtml;
                                // Src must be an absolute URI, as the Uri constructor throws on a
                                // relative string.
                                Uri uri = new Uri(CategoryImageInfo.Src);
                                if (!string.IsNullOrEmpty(forHtml.Contents))
                                {
                                    if (forHtml.Contents.IndexOf(uri.IsLoopback ? uri.LocalPath : uri.AbsolutePath, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        HtmlDocument document = new HtmlDocument();
                                        document.LoadHtml(forHtml.Contents);
                                        foreach (var element in GetElementByTagName(document.DocumentNode, "img").ToList())
                                        {
                                            var src = element.Attributes["src"];
                                            if (src != null)
                                            {
                                                if (src.Value.Contains(uri.IsLoopback ? uri.LocalPath : uri.AbsolutePath))
                                                {
                                                    RemoeNode(element);
                                                }
                                            }
                                        }
                                        // Contents are rewritten only when the path was found, so
                                        // other HTML items are not reserialized.
                                        forHtml.Contents = document.DocumentNode.OuterHtml;
                                    }
                                }

                            }
                            else if (item is ProductDetailNewForImge)
                            {
                                var forHtml = item as ProductDetailNewForImge;
                                if (forHtml.Images.IsEmptyAndGreaterThanZero())
                                {
                                    // A copy of the array goes in, so DetailImages can remove from
                                    // it without touching the old array.
                                    forHtml.Images = DetailImages(forHtml.Images.ToList(), CategoryImageInfo.Src);
                                }
                            }
                            else if (item is ProductDetailNewFroTextImage)
                            {
                                var forHtml = item as ProductDetailNewFroTextImage;
                                if (forHtml.Images.IsEmptyAndGreaterThanZero())
                                {
                                    forHtml.Images = DetailImages(forHtml.Images.ToList(),CategoryImageInfo.Src);
                                }
                            }
                        }
                    }
                }
            }
            return value;
        }


        /// <summary>
        /// Collects the items whose ImgUrl contains the path of src, then removes each from
        /// imagesList, which is therefore changed as well as returned as an array. Matching uses
        /// the same path rule as the HTML check and is case-sensitive.
        /// </summary>
        public MobileDetailForImageItem[] DetailImages(List<MobileDetailForImageItem> imagesList,string src)
        {
            var list = new List<MobileDetailForImageItem>();
            Uri uri = new Uri(src);
            foreach (var item in imagesList)
            {
                if (item.ImgUrl.Contains(uri.IsLoopback ? uri.LocalPath : uri.AbsolutePath))
                {
                    list.Add(item);
                }
            }
            if (list.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in list)
                {
                    imagesList.Remove(item);
                }
            }
            return imagesList.ToArray();
        }

        /// <summary>
        /// Climbs from the img while the parent's trimmed inner HTML equals the current node's
        /// outer HTML, meaning the parent wraps nothing else, and detaches the outermost such
        /// wrapper. Example: in &lt;div&gt;&lt;p&gt; &lt;img
        /// src=x&gt;&lt;/p&gt;&lt;span&gt;&lt;/span&gt;&lt;/div&gt; the p holds only the img, so
        /// outermost becomes p; the div also holds a span, so the climb stops and the p is removed.
        /// </summary>
        private static void RemoeNode(HtmlNode node)
        {
            HtmlNode outermost = node;
            HtmlNode p = outermost.ParentNode;
            while (p != null && p.InnerHtml.Trim() == outermost.OuterHtml)
            {
                outermost = p;
                p = outermost.ParentNode;
            }
            outermost.Remove();
            if (!string.IsNullOrWhiteSpace(outermost.InnerHtml))
            {
                outermost.InnerHtml = "";
            }
        }

        /// <summary>
        /// Runs a depth-first, pre-order search that includes node itself and compares tag names
        /// case-insensitively, so results come back in document order.
        /// </summary>
        public IEnumerable<HtmlNode> GetElementByTagName(HtmlNode node, string tagName)
        {
            var results = new List<HtmlNode>();
            if (node.Name.ToLower() == tagName.ToLower())
            {
                results.Add(node);
            }
            if (node.HasChildNodes)
            {
                foreach (var item in node.ChildNodes)
                {
                    results.AddRange(GetElementByTagName(item, tagName));
                }
            }
            return results;
        }


        protected override DetailImageInfoImageInDetailProcessor GetArgumentDefault()
        {
            // The collection initializer adds one null to the existing imageUrls collection rather
            // than assigning a new one; Convert filters nulls out.
            return new DetailImageInfoImageInDetailProcessor()
            {
                imageUrls = { null },
            };
        }

        protected override KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value, DetailImageInfoImageInDetailProcessor argument)
        {
            return Convert(value, argument);
        }
    }
}
