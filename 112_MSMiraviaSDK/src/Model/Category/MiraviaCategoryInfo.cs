namespace MS.Miravia.SDK.Model.Category
{
    /// <summary>
    /// One node in the category tree; only leaf categories hold products.
    /// </summary>
    public class MiraviaCategoryInfo
    {
        /// <summary>
        /// 该类目在全路径中的级数（取值从0开始）
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// 是否为叶子类目（不含有子类目）
        /// </summary>
        public bool leaf { get; set; }
        /// <summary>
        /// 类目名称
        /// </summary>
        public string category_name { get; set; }
        /// <summary>
        /// 类目ID
        /// </summary>
        public long category_id { get; set; }
    }
}
