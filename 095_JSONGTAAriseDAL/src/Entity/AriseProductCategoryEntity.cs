namespace JSON.GTA.Arise.DAL.Entity
{
    /// <summary>
    /// Stored shape of one marketplace category node. ParentId links it to its parent to form the
    /// category tree, and Leaf marks a category that has no children.
    /// </summary>
    class AriseProductCategoryEntity
    {
        /// <summary>
        /// 分类ID
        /// </summary>
        public long CategoryId { get; set; }
        /// <summary>
        /// 父分类ID
        /// </summary>
        public long ParentId { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        public string CategoryName { get; set; }
        /// <summary>
        /// 分类中文名称
        /// </summary>
        public string CategoryCnName { get; set; }

        /// <summary>
        /// 是否叶子分类
        /// </summary>
        public bool Leaf { get; set; }

        /// <summary>
        /// Depth of this category in the tree.
        /// </summary>
        public int CategoryLevel { get; set; }
    }
}
