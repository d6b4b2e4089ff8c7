/*
 * Removes a single image, the last one in reading order, from the chosen locale's web and/or
 * mobile product detail, as selected by the argument's flags. The public Convert locates or
 * creates the locale's entry and stores back what the list-level Convert returns for each selected
 * part. The list-level Convert reverses the item list and removes at most one image, from the
 * first item that has one: the last img match in HTML contents, or the tail of an image array. It
 * then reverses the result so the output keeps the original order.
 */
using JSON.GTA.Ali.BatchEdit.Processor;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BLL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 仅移除详情中的最后一张图片
    /// </summary>
    internal class RemoveImageInDetailLast : DetailMultilingual<ImageInDetailProcessor>
    {
        public RemoveImageInDetailLast()
        {
        }
        public override string DataTemplateKey
        {
            get
            {
                return "RemoveImageInDetail";
            }
        }

        public override string Title
        {
            get
            {
                return "仅移除最后一张图片";
            }
        }

        protected override ImageInDetailProcessor GetArgumentDefault()
        {
            return new ImageInDetailProcessor();
        }

        /// <summary>
        /// Takes no picture, so only the ticks are checked.
        /// </summary>
        protected override string VerifyArgument(ImageInDetailProcessor argument)
        {
            return argument["IsWebDetail"];
        }

        public override void Convert(List<DeTailLocale> values, Locale locale, ImageInDetailProcessor argument)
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
            // Web and mobile are handled independently, so with both flags set each part loses its
            // own last image.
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

        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, ImageInDetailProcessor argument)
        {
            var ls = new List<ProductDetailNew>();
            // The flag is cleared after the first removal, so later items, which come earlier in
            // the original order, stay unchanged.
            var isDo = true;
            if (value.IsEmptyAndGreaterThanZero())
            {
                // List.Reverse works in place, so the caller's list is left reversed; only ls is
                // put back in order. Example: items A, B, C with images in B and C are visited as
                // C, B, A, so C loses its last image, B keeps its own, and ls is reversed back to
                // A, B, C.
                value.Reverse();
                foreach (var item in value)
                {
                    if (item is ProductDetailNewForHtml)
                    {
                        var forHtml = item as ProductDetailNewForHtml;
                        Regex reImg = new Regex(@"<img\b[^<>]*?\bsrc[\s\t\r\n]*=[\s\t\r\n]*[""']?[\s\t\r\n]*(?<imgUrl>[^\s\t\r\n""'<>]*)[^<>]*?/?[\s\t\r\n]*>");
                        MatchCollection m = reImg.Matches(forHtml.Contents);
                        if (m.Count > 0 && isDo)
                        {
                            // The last match is the final img tag within this item's contents;
                            // Replace drops every occurrence of that exact tag text.
                            forHtml.Contents = forHtml.Contents.Replace(m[m.Count-1].Value, "");
                            isDo = false;
                        }
                        ls.Add(forHtml);
                    }
                    else if (item is ProductDetailNewFroTextImage)
                    {
                        var forHtml = item as ProductDetailNewFroTextImage;
                        if (forHtml.Images.Any() && isDo)
                        {
                            // Take with Length - 1 keeps all but the final element, so a one-image
                            // array becomes empty.
                            forHtml.Images = forHtml.Images.Take(forHtml.Images.Length-1).ToArray();
                            isDo = false;
                        }

                        ls.Add(forHtml);
                    }

                    else if (item is ProductDetailNewForImge)
                    {
                        var forHtml = item as ProductDetailNewForImge;
                        if (forHtml.Images.Any() && isDo)
                        {
                            forHtml.Images = forHtml.Images.Take(forHtml.Images.Length - 1).ToArray();
                            isDo = false;
                        }

                        ls.Add(forHtml);
                    }
                    else
                    {
                        ls.Add(item);
                    }
                }
                ls.Reverse();
            }
            // An empty list is returned when IsEmptyAndGreaterThanZero is false.
            return ls;
        }
        protected override KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value, ImageInDetailProcessor argument)
        {
            return Convert(value, argument);
        }
    }
}
