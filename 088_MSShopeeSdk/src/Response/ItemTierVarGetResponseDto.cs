/*
 * Variation reply for one item. tier_variation lists each attribute name with its options and
 * option images, and variations lists the concrete variants, each with its own id, option values
 * and tier_index array.
 */
using Newtonsoft.Json;

namespace MS.Shopee.Sdk.Response
{
    public class ItemTierVarGetResponseDto : BaseResponseDto
    {
        public long item_id { get; set; }
        public TierVariation[] tier_variation { get; set; }
        public Variations[] variations { get; set; }

        public class TierVariation
        {
            /// <summary>
            /// 属性名称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 属性值
            /// </summary>
            public string[] options { get; set; }
            /// <summary>
            /// 属性对应的图片
            /// </summary>
            public string[] images_url { get; set; }
        }

        public class Variations
        {
            public long variation_id { get; set; }
            public string[] options { get; set; }
            /// <summary>
            /// Unsigned, so an index can never be negative.
            /// </summary>
            public uint[] tier_index { get; set; }
        }

    }
}
