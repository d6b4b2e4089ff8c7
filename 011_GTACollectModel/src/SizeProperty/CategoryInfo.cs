namespace GTA.Collect.Model.SizeProperty
{
    /// <summary>
    /// 分类信息
    /// </summary>
    public class CategoryInfo
    {
        /// <summary>
        /// 平台Id
        /// </summary>
        public int CategoryId { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string EnName { get; set; }

        /// <summary>
        /// 中文名称
        /// </summary>
        public string Name { get; set; }
    }
}
