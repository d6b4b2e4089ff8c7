/*
 * Converts a product's details by language between a stored JSON array and DeTailLocale objects,
 * each holding one locale with its computer and mobile module lists. CreateInstance reads and
 * ToConvertString writes, both using the keys Locale, WebDetail and MobileDetail, and
 * ProductDetailNew reads and writes each module list. FormerDescribeConvertNew wraps
 * single-language data as the default locale. The last two methods flatten module lists: one
 * gathers mobile modules, the other builds readable text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 一种语言的电脑端与手机端详情。本地库中存为
    /// [{"Locale":"Default","WebDetail":模块列表JSON,"MobileDetail":模块列表JSON},...]。
    /// </summary>
    public class DeTailLocale
    {
        public Locale LocaleType { get; set; }

        public List<ProductDetailNew> WebDetail { get; set; } = new List<ProductDetailNew>();

        public List<ProductDetailNew> MobileDetail { get; set; } = new List<ProductDetailNew>();

        /// <summary>
        /// Blank or null input gives an empty collection. Otherwise each array element becomes one
        /// entry, in array order, and text that is not a JSON array makes JArray.Parse throw.
        /// </summary>
        public static ReadOnlyCollection<DeTailLocale> CreateInstance(string detailSourceList)
        {
            var result = new List<DeTailLocale>();
            if (!string.IsNullOrWhiteSpace(detailSourceList))
            {
                foreach (var item in JArray.Parse(detailSourceList))
                {
                    // A missing key reads as null: a missing Locale is passed to ToEmun with
                    // Locale.Default as its fallback argument, and missing module strings go to
                    // ProductDetailNew.CreateInstance as null.
                    result.Add(new DeTailLocale
                    {
                        LocaleType = ((string)item["Locale"]).ToEmun(Locale.Default),
                        WebDetail = ProductDetailNew.CreateInstance((string)item["WebDetail"]),
                        MobileDetail = ProductDetailNew.CreateInstance((string)item["MobileDetail"])
                    });
                }
            }
            return new ReadOnlyCollection<DeTailLocale>(result);
        }

        /// <summary>
        /// A product kept before details by language: its detail and mobile detail as the default locale's.
        /// </summary>
        public static ReadOnlyCollection<DeTailLocale> FormerDescribeConvertNew(string detail, MobileDetail mobileDetail)
        {
            // The result always has exactly one entry. A null mobileDetail, or one without
            // modules, gives an empty mobile list; otherwise the entry shares the same List object
            // as mobileDetail.Modules.
            return new ReadOnlyCollection<DeTailLocale>(new List<DeTailLocale>
            {
                new DeTailLocale
                {
                    LocaleType = Locale.Default,
                    WebDetail = ProductDetailNew.CreateInstance(detail),
                    MobileDetail = mobileDetail?.Modules ?? new List<ProductDetailNew>()
                }
            });
        }

        public static string ToConvertString(ReadOnlyCollection<DeTailLocale> details)
        {
            // A null collection gives null rather than an empty JSON array.
            if (details == null)
                return null;
            // Writes one compact object per entry, with the locale written by its ToString name,
            // which CreateInstance reads back through ToEmun.
            return new JArray(details.Select(d => new JObject
            {
                ["Locale"] = d.LocaleType.ToString(),
                ["WebDetail"] = ProductDetailNew.ToConvertString(d.WebDetail, false),
                ["MobileDetail"] = ProductDetailNew.ToConvertString(d.MobileDetail, false)
            })).ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// The modules of mobile details read from a PC detail, in order. With splitTitle a text's first line
        /// becomes its title.
        /// </summary>
        public static List<ProductDetailNew> mobileDescribeConvert(MobileDetail[] mobileDetails, bool splitTitle)
        {
            var result = new List<ProductDetailNew>();
            // Null arrays, null entries and entries without modules are skipped. The modules of
            // the rest are flattened into one list in array order, then module order.
            foreach (var module in (mobileDetails ?? new MobileDetail[0]).Where(m => m?.Modules != null).SelectMany(m => m.Modules))
            {
                // Only text modules with no title and some content are split. The module is
                // changed in place, so the MobileDetail it came from sees the new title too.
                if (splitTitle && module is ProductDetailNewForText text && string.IsNullOrEmpty(text.ContentTitle) && text.Content != null)
                {
                    // Splits at the first newline only: "Size\nS\nM" gives title "Size" and
                    // content "S\nM", while a text with no newline becomes all title with empty
                    // content.
                    var lines = text.Content.Split(new[] { '\n' }, 2);
                    text.ContentTitle = lines[0].Trim();
                    text.Content = lines.Length > 1 ? lines[1].Trim() : string.Empty;
                }
                result.Add(module);
            }
            return result;
        }

        /// <summary>
        /// 详情的可读文字：html 去掉标签，图文取其文字，图片取其地址。
        /// </summary>
        public static string DisplayDatasConvert(List<ProductDetailNew> details)
        {
            if (details == null)
                return string.Empty;
            // Each module gives one block, and blocks are joined by newlines. The type checks run
            // in order, so a module is handled by the first type it matches. Anything else falls
            // to the image branch, where a null module or a non-image module gives an empty block.
            return string.Join("\n", details.Select(d =>
                d is ProductDetailNewForHtml html ? Regex.Replace(html.Contents ?? string.Empty, "<[^>]+>", string.Empty)
                : d is ProductDetailNewFroTextImage text ? text.Text
                : d is ProductDetailNewForText onlyText ? onlyText.ContentTitle + "\n" + onlyText.Content
                : string.Join("\n", ((d as ProductDetailNewForImge)?.Images ?? new MobileDetailForImageItem[0]).Select(i => i.ImgUrl))));
        }
    }
}
