/*
 * Removes a single image, the first one met in reading order, from the chosen locale's product
 * detail, in the web part, the mobile part or both, as the argument's flags select. The public
 * Convert finds the locale's entry, passes its web or mobile item list to the list-level Convert,
 * and stores the returned list back, adding a new entry when the locale has none. The list-level
 * Convert walks the items in order and stops removing after the first hit, whether that is an img
 * tag in HTML contents or the head of an image array. Process hands the locale pair to a Convert
 * overload for pairs.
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
    /// 仅移除详情中的第一张图片
    /// </summary>
    internal class RemoveImageInDetailFirst : DetailMultilingual<ImageInDetailProcessor>
    {
        public RemoveImageInDetailFirst()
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
                return "仅移除第一张图片";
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
            // The result is whatever the argument's indexer yields for IsWebDetail; IsMobileDetail
            // is not looked up here.
            return argument["IsWebDetail"];
        }

        public override void Convert(List<DeTailLocale> values, Locale locale, ImageInDetailProcessor argument)
        {
            if (argument.IsWebDetail)
            {
                // When no entry matches the locale, null is passed to the list-level Convert.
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
            // The entry is searched for again, so when both flags are set, an entry added by the
            // web branch is found here and receives the mobile result too; each part loses its own
            // first image.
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
            // This flag is shared by all items in the list, so at most one image is removed per
            // call. With an HTML item holding two img tags followed by an image array of three,
            // only the first tag goes and the array keeps all three.
            var isDo = true;
            if (value.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in value)
                {
                    // Items are changed in place and the same objects go into the result, so the
                    // input items change too.
                    if (item is ProductDetailNewForHtml)
                    {
                        var forHtml = item as ProductDetailNewForHtml;
                        Regex reImg = new Regex(@"<img\b[^<>]*?\bsrc[\s\t\r\n]*=[\s\t\r\n]*[""']?[\s\t\r\n]*(?<imgUrl>[^\s\t\r\n""'<>]*)[^<>]*?/?[\s\t\r\n]*>");  
                        MatchCollection m = reImg.Matches(forHtml.Contents);
                        if (m.Count > 0 && isDo)
                        {
                            // String.Replace removes every occurrence of that exact tag text, so
                            // an identical tag repeated in the same contents is removed as well.
                            forHtml.Contents = forHtml.Contents.Replace(m[0].Value, "");
                            isDo = false;
                        }
                        ls.Add(forHtml);
                    }
                    else if (item is ProductDetailNewFroTextImage)
                    {
                        var forHtml = item as ProductDetailNewFroTextImage;
                        if (forHtml.Images.Any() && isDo)
                        {
                            forHtml.Images = forHtml.Images.Skip(1).ToArray();
                            isDo = false;
                        }

                        ls.Add(forHtml);
                    }

                    else if (item is ProductDetailNewForImge)
                    {
                        var forHtml = item as ProductDetailNewForImge;
                        if (forHtml.Images.Any() && isDo)
                        {
                            forHtml.Images = forHtml.Images.Skip(1).ToArray();
                            isDo = false;
                        }

                        ls.Add(forHtml);
                    }
                    else
                    {
                        ls.Add(item);
                    }
                }
            }
            // When IsEmptyAndGreaterThanZero is false the list stays empty, and the caller stores
            // this empty list as the detail.
            return ls;
        }
        protected override KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value, ImageInDetailProcessor argument)
        {
            return Convert(value, argument);
        }
    }
}
