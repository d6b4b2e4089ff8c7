/*
 * Holds the platform flags of one order detail plus a promised delivery day count. Can tells
 * whether anything is marked, and GetLeadTimeTag reads the day count out of a tag string.
 */
using System.Text.RegularExpressions;

namespace JSON.GTA.ERP.Entity
{
    public class PlatformTagDto
    {
        /// <summary>
        /// 订单明细Id
        /// </summary>
        public int OrderDetailid { get; set; }
        /// <summary>
        /// 代销
        /// </summary>
        public bool IsConsignment { get; set; }
        /// <summary>
        /// 铺货
        /// </summary>
        public bool IsDistribution { get; set; }
        /// <summary>
        /// 调拨
        /// </summary>
        public bool IsPointedGoods { get; set; }
        /// <summary>
        /// 菜鸟国际仓
        /// </summary>
        public bool IsCainiaoInternationalWarehouse { get; set; }
        /// <summary>
        /// 绩效标识
        /// </summary>
        public bool IsLazadaPerformance { get; set; }
        /// <summary>
        /// 全球集货标识
        /// </summary>
        public bool IsLazadaGlobalCollection { get; set; }
        /// <summary>
        /// 直邮plus
        /// </summary>
        public bool IsAePlus { get; set; }

        /// <summary>
        /// 一体化运输标识
        /// </summary>
        public bool IsIntegratedTransportation { get; set; }

        /// <summary>
        /// 承诺运达天数标签
        /// </summary>
        public int LeadTimeTag { get; set; }

        /// <summary>
        /// Matches only a whole tag, ignoring case: "LEADTIMETAG#7" matches with day "7", while
        /// "leadTimeTag#7d" does not match.
        /// </summary>
        private static readonly Regex _regexLeadTimeTag = new Regex(@"^leadTimeTag#(?<day>\d+)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// True when any flag is set or LeadTimeTag is positive; all flags false with a LeadTimeTag
        /// of 0 gives false.
        /// </summary>
        public bool Can() => IsConsignment || IsDistribution || IsPointedGoods
                             || IsCainiaoInternationalWarehouse || IsLazadaPerformance
                             || IsLazadaGlobalCollection || IsAePlus || IsIntegratedTransportation || LeadTimeTag > 0;

        public static int GetLeadTimeTag(string tag)
        {
            if (!string.IsNullOrWhiteSpace(tag))
            {
                var match = _regexLeadTimeTag.Match(tag);
                if (match.Success)
                {
                    return int.Parse(match.Groups["day"].Value);
                }
            }

            // Null, blank or non-matching tags return 0, which Can treats as no lead-time tag;
            // "leadTimeTag#15" returns 15.
            return 0;
        }
    }
}
