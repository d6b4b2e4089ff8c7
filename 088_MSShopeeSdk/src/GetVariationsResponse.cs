/*
 * Pairs a ProductId with its tier dimensions and its variations, with error fields inherited from
 * ErrorBase.
 */
using System;
using System.Collections.Generic;
using MS.Shopee.Sdk.Model;

namespace MS.Shopee.Sdk
{
    public class GetVariationsResponse : ErrorBase
    {
        public long ProductId { get; set; }
        /// <summary>
        /// 可变维度变体(单变体最多两个可变维度)
        /// </summary>
        public List<TierVariationInfo> TierVariationInfos { get; set; }
        /// <summary>
        /// 变体信息
        /// </summary>
        public List<VariationInfoNew> VariationInfos { get; set; }
    }

    /// <summary>
    /// Links one VariationId to its TierIndex list, the integer indexes that tie this variation to
    /// the tier dimensions held in TierVariationInfos.
    /// </summary>
    public class VariationInfoNew
    {

        public long VariationId { get; set; }

       /// <summary>
       /// TierVariation Index
       /// </summary>
        public List<int> TierIndex { get; set; }
    }
}
