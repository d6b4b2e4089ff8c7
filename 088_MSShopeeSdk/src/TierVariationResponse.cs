/*
 * Reply that carries only a ProductId besides ErrorBase's error fields.
 */
using MS.Shopee.Sdk.Model;

namespace MS.Shopee.Sdk
{
    public class TierVariationResponse : ErrorBase
    {
        /// <summary>
        /// 多变体id
        /// </summary>
        public long ProductId { get; set; }
    }
}
