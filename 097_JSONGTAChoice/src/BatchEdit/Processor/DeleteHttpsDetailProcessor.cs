/*
 * Strips every picture from a product's detail for one locale, in the web detail, the mobile
 * detail or both, as chosen by the ticks in the ImageInDetailProcessor argument. Process hands the
 * locale pair to the base Convert, which calls the Convert override here. That override runs the
 * block-level Convert on each ticked detail and writes the result back to the locale's entry,
 * adding an entry when none exists. The block-level Convert builds a new list: HTML blocks lose
 * their img tags, text-image blocks lose their pictures, and blocks of any other kind are left out
 * of the result.
 */
using JSON.GTA.Ali.BatchEdit.Processor;
using JSON.GTA.Ali.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class DeleteHttpsDetailProcessor : DetailMultilingual<ImageInDetailProcessor>
    {
        public DeleteHttpsDetailProcessor()
        {
        }
        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }
        public override string Title
        {
            get
            {
                return "移除所有图片";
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
                // Each ticked detail is converted and stored on its own. With both ticks, the web
                // pass may add the locale's entry and the mobile pass then finds and updates that
                // same entry.
                var converted = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.WebDetail, argument);
                if (values.FirstOrDefault(o => o.LocaleType == locale) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).WebDetail = converted;
                }
                else
                {
                    values.Add(new DeTailLocale
                    {
                        LocaleType = locale,
                        WebDetail = converted
                    });
                }
            }
            if (argument.IsMobileDetail)
            {
                var converted = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.MobileDetail, argument);
                if (values.FirstOrDefault(o => o.LocaleType == locale) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).MobileDetail = converted;
                }
                else
                {
                    values.Add(new DeTailLocale
                    {
                        LocaleType = locale,
                        MobileDetail = converted
                    });
                }
            }
        }
        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, ImageInDetailProcessor argument)
        {
            List<ProductDetailNew> productDetailNews = new List<ProductDetailNew>();
            // A list that fails the check yields an empty list, so the detail becomes empty rather
            // than null.
            if (value.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in value)
                {
                    if (item is ProductDetailNewForHtml)
                    {
                        var productDetailNewForHtml = item as ProductDetailNewForHtml;
                        // Matches an img tag whose src value is in single or double quotes, from
                        // the tag's start to the first closing bracket after the closing quote.
                        // Singleline lets a tag span line breaks. Example: a paragraph holding
                        // only one such tag is left as an empty paragraph.
                        var reg = new Regex("<img.*?src=(['\"])(.*?)\\1.*?>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        var arr = reg.Matches(productDetailNewForHtml.Contents);
                        foreach (Match match in arr)
                        {
                            // Replace removes every copy of the matched text at once, so a
                            // repeated identical tag is gone after its first match and later
                            // matches change nothing.
                            productDetailNewForHtml.Contents = productDetailNewForHtml.Contents.Replace(match.Value, "");
                        }
                        productDetailNews.Add(productDetailNewForHtml);
                    }
                    else if (item is ProductDetailNewFroTextImage)
                    {
                        ProductDetailNewFroTextImage textImage = item as ProductDetailNewFroTextImage;
                        // Other properties of the block are left as they were; only its picture
                        // array becomes empty.
                        textImage.Images = new MobileDetailForImageItem[0];
                        productDetailNews.Add(textImage);
                    }
                }
            }

            return productDetailNews;
        }

        protected override KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> value, ImageInDetailProcessor argument)
        {
            return Convert(value, argument);
        }
    }
}
