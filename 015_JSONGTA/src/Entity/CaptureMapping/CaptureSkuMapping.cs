namespace JSON.GTA.Entity.CaptureMapping
{
    /// <summary>
    /// Maps a captured SKU attribute to a target attribute, together with its value options.
    /// </summary>
    public class CaptureSkuMapping
    {
        /// <summary>
        /// 目标属性
        /// </summary>
        public string TargeAttrName { get; set; }

        /// <summary>
        /// 目标ID
        /// </summary>
        public long? TargeAttrId { get; set; }

        /// <summary>
        /// 允许用户自定义属性名称
        /// </summary>
        public bool CustomizedName { get; set; }

        /// <summary>
        /// 允许用户自定义图片
        /// </summary>
        public bool CustomizedPic { get; set; }

        /// <summary>
        /// 获取或设置对应的字段里面包含的选项
        /// </summary>
        public CaptureSkuMappingValue[] Values { get; set; }
    }
}
