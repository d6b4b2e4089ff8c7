namespace GTA.Collect.Model.CollectBox
{
    /// <summary>
    /// The editable view of one collection-box item.
    /// </summary>
    public class CollectionBoxInfo
    {
        public int Id { get; set; }
        /// <summary>
        /// 集产档案标题
        /// </summary>
        public string ProductTitle { get; set; }
        /// <summary>
        /// 集产品主图
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 集产品多张图
        /// </summary>
        public string[] ProductImg { get; set; }

        /// <summary>
        /// key:SKUCode value:Value

        /// </summary>
        public string SkuCode { get; set; }

        /// <summary>
        /// Holds a JSON object text that maps SKU codes to values.
        /// </summary>
        public string AttributeDescription { get; set; }

        public string VideoUrl { get; set; }

        public string DetailDescription { get; set; }

        /// <summary>
        /// 多语言图片覆盖
        /// </summary>

        public string CoverImageUrl { get; set; }
    }
}
