namespace JSON.GTA.Distributor
{
    /// <summary>
    /// 栏目
    /// </summary>
    public class Category
    {
        /// <summary>
        /// 栏目Id（alibaba code）
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 中文名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 英文名
        /// </summary>
        public string EName { get; set; }

        /// <summary>
        /// 国际邮政栏目代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 其他渠道的类目id
        /// </summary>
        public string PlatformId { get; set; }

        /// <summary>
        /// 是否是叶子节点
        /// </summary>
        public bool IsLeaf { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Child categories of the same type, so a Category forms a tree. Nothing here keeps this
        /// array in step with IsLeaf, and it stays null unless a caller sets it.
        /// </summary>
        public Category[] ChildCategories { get; set; }


    }
}
