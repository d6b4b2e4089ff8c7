namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 产品的货源链接
    /// </summary>
    public class ShopeeProductSource
    {
        public System.Guid Id { get; set; }

        public string Title { get; set; }

        public string Uri { get; set; }

        public string Remark { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 1688 货源的状态（销售中、修改、新发、下架）
        /// </summary>
        public string StateName { get; set; }
    }
}
