/*
 * Replaces chosen images in a product's detail content, one locale at a time, using the settings
 * in ReplaceImageInDetailImageInDetailProcessor. The locale-level Convert finds or creates the
 * DeTailLocale entry and rewrites its web and/or mobile detail through the list-level Convert,
 * which walks each detail module. HTML modules get text replacement in their markup, while image
 * and text-image modules get their image URLs swapped entry by entry. The replacement is the
 * ReplaceImageUrls entry at the same position as the matched image among the non-null chosen
 * images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class ReplaceImageInDetailProcessor : DetailMultilingual<ReplaceImageInDetailImageInDetailProcessor>
    {
        public ReplaceImageInDetailProcessor(JSON.GTA.Entity.OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }
        public override void Convert(List<DeTailLocale> values, Locale locale, ReplaceImageInDetailImageInDetailProcessor argument)
        {
            // Reads the locale's current web detail (null when the locale is absent) and converts
            // it. It then writes the result back, or adds a new locale entry holding only the web
            // detail.
            if (argument?.IsWebDetail == true)
            {
                var result = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.WebDetail, argument);
                if ((values.FirstOrDefault(o => o.LocaleType == locale)) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).WebDetail = result;
                }
                else {
                    values.Add(new DeTailLocale() { LocaleType = locale, WebDetail = result });
                }
            }
            // When both flags are set and the locale was missing, the web branch has already added
            // an entry. This lookup finds that entry and sets only its MobileDetail, so no second
            // entry is added.
            if (argument?.IsMobileDetail == true)
            {
                var result = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.MobileDetail, argument);
                if ((values.FirstOrDefault(o => o.LocaleType == locale)) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).MobileDetail = result;
                    return;
                }
                values.Add(new DeTailLocale() { LocaleType = locale, MobileDetail = result });
            }
        }

        public OnlineShop CurrentShop { get; private set; }
        public override string Title
        {
            get { return "替换指定图片"; }
        }

        public override string DataTemplateKey
        {
            get { return "ReplaceImageInDetailProcessor"; }
        }

        protected override ReplaceImageInDetailImageInDetailProcessor GetArgumentDefault()
        {
            // Starts imageUrls with one null slot, which the validation count includes but the
            // conversion skips.
            return new ReplaceImageInDetailImageInDetailProcessor
            {
                imageUrls =
                    {
                        null
                   }
            };
        }

        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, ReplaceImageInDetailImageInDetailProcessor argument)
        {
            // Null slots are dropped here, so every index below refers to a position among the
            // non-null images and picks the ReplaceImageUrls entry at that same index.
            var sourceImageUrl = argument.imageUrls.Where(o => o != null);
            if (value.IsEmptyAndGreaterThanZero() && sourceImageUrl.IsEmptyAndGreaterThanZero())
            {
                foreach (var currentDetail in value)
                {
                    if (currentDetail is ProductDetailNewForHtml)
                    {
                        var texttImageDetail = currentDetail as ProductDetailNewForHtml;
                        if (!string.IsNullOrEmpty(texttImageDetail.Contents))
                        {
                            foreach (var item in sourceImageUrl)
                            {
                                // An image with a merge list is matched by each of its merged
                                // URLs, and continue skips its Src.
                                if (item.ImageMergeList.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var itemImageMerge in item.ImageMergeList)
                                    {
                                        var imageUri = new Uri(itemImageMerge);
                                        // Constructing a Uri throws for a relative or malformed
                                        // string. For a remote URL on a numbered ae host of
                                        // alicdn.com, the pattern matches any such host followed
                                        // by the same path, so for a path /a.jpg the copies on
                                        // both ae01 and ae02 in the markup are replaced. Other
                                        // URLs, including local ones, are replaced as escaped
                                        // literal text, and matching ignores case.
                                        if (!imageUri.IsLoopback && Regex.IsMatch(itemImageMerge, "https?://ae[\\d]+.alicdn.com"))
                                        {
                                            texttImageDetail.Contents = Regex.Replace(texttImageDetail.Contents, "https?://ae[\\d]+.alicdn.com" + imageUri.AbsolutePath, argument.ReplaceImageUrls[sourceImageUrl.IndexOf(item)].Images, RegexOptions.IgnoreCase);
                                        }
                                        else {
                                            texttImageDetail.Contents = Regex.Replace(texttImageDetail.Contents, Regex.Escape(itemImageMerge), argument.ReplaceImageUrls[sourceImageUrl.IndexOf(item)].Images, RegexOptions.IgnoreCase);
                                        }
                                    }
                                    continue;
                                }
                                var itemImageUrl = item.Src;
                                var imageUri2 = new Uri(item.Src);
                                // Uses the same host-aware or literal replacement as for merged
                                // URLs, applied to the image's Src.
                                if (!imageUri2.IsLoopback && Regex.IsMatch(itemImageUrl, "https?://ae[\\d]+.alicdn.com"))
                                {
                                    texttImageDetail.Contents = Regex.Replace(texttImageDetail.Contents, "https?://ae[\\d]+.alicdn.com" + imageUri2.AbsolutePath, argument.ReplaceImageUrls[sourceImageUrl.IndexOf(item)].Images, RegexOptions.IgnoreCase);
                                }
                                else {
                                    texttImageDetail.Contents = Regex.Replace(texttImageDetail.Contents, Regex.Escape(itemImageUrl), argument.ReplaceImageUrls[sourceImageUrl.IndexOf(item)].Images, RegexOptions.IgnoreCase);
                                }
                            }
                        }
                    }
                    else if (currentDetail is ProductDetailNewForImge)
                    {
                        var imageDetail = currentDetail as ProductDetailNewForImge;
                        if (imageDetail.Images.IsEmptyAndGreaterThanZero())
                        {
                            var result = imageDetail.Images.ToList();
                            foreach (var item in result)
                            {
                                var imgUri = new Uri(item.ImgUrl);
                                // Local files compare by local path. Remote images compare by full
                                // URI against both the merge list and Src.
                                var imgKey = imgUri.IsLoopback ? imgUri.LocalPath : imgUri.AbsoluteUri;
                                // Takes the first chosen image whose merge list contains the key
                                // or whose Src equals it; a result of -1 leaves the image
                                // unchanged.
                                var index = sourceImageUrl.IndexOf(o => o.ImageMergeList?.Contains(imgKey) == true || o.Src == imgKey);
                                if (index >= 0)
                                {
                                    item.ImgUrl = argument.ReplaceImageUrls[index].Images;
                                }
                            }
                            // The edited copy is assigned back as a new array; the items
                            // themselves were already changed in place.
                            imageDetail.Images = result.ToArray();
                        }
                    }
                    else if (currentDetail is ProductDetailNewFroTextImage)
                    {
                        var imageDetail = currentDetail as ProductDetailNewFroTextImage;
                        // Uses the same matching as the image module above, applied to the images
                        // of a text-image module.
                        if (imageDetail.Images.IsEmptyAndGreaterThanZero())
                        {
                            var result = imageDetail.Images.ToList();
                            foreach (var item in result)
                            {
                                var imgUri = new Uri(item.ImgUrl);
                                var imgKey = imgUri.IsLoopback ? imgUri.LocalPath : imgUri.AbsoluteUri;
                                var index = sourceImageUrl.IndexOf(o => o.ImageMergeList?.Contains(imgKey) == true || o.Src == imgKey);
                                if (index >= 0)
                                {
                                    item.ImgUrl = argument.ReplaceImageUrls[index].Images;
                                }
                            }
                            imageDetail.Images = result.ToArray();
                        }
                    }
                }
            }
            return value;
        }

        protected override KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> value, ReplaceImageInDetailImageInDetailProcessor argument)
        {
            // Hands the read-only locale collection and the locale to the inherited Convert
            // overload.
            return Convert(value, argument);
        }
    }
}
