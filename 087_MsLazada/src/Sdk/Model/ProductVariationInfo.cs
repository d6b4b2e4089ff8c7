namespace Ms.Lazada.Sdk.Model
{
    /// <summary>
    /// 变体商品配置
    /// </summary>
    public class ProductVariationInfo
    {
        /// <summary>
        /// 维度1
        /// </summary>
        public ProductVariationItem Variation1 { get; set; }

        /// <summary>
        /// 维度2
        /// </summary>
        public ProductVariationItem Variation2 { get; set; }

        /// <summary>
        /// 维度3
        /// </summary>
        public ProductVariationItem Variation3 { get; set; }

        /// <summary>
        /// 维度4
        /// </summary>
        public ProductVariationItem Variation4 { get; set; }
    }

    /// <summary>
    /// 变体商品配置
    /// </summary>
    public class ProductVariationItem
    { 
        /// <summary>
        /// 变体维度名称
        /// <para>Size color family</para>
        /// <para>Color family</para>
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 是否以图片的形式展示，只有color_family、shoe_size能支持以图片的形式展示
        /// </summary>
        public bool hasImage { get; set; }

        /// <summary>
        /// 当前变体维度是否支持自定义
        /// </summary>
        public bool customize { get; set; }

        /// <summary>
        /// 当前维度支持的选项
        /// </summary>
        public string[] options { get; set; }

        /// <summary>
        /// 变体的显示名称
        /// </summary>
        public string label { get; set; }
    }
}
