namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 站点的产品类目(树)
    /// </summary>
    public class ProductCategory
    {
        public long CategoryId { get; set; }

        public long ParentId { get; set; }

        /// <summary>
        /// 站点代码，全球类目为 "Global"
        /// </summary>
        public string CountriesCode { get; set; }

        public string CatetoryName { get; set; }

        public string CatetoryCnName { get; set; }

        public bool HasChildren { get; set; }

        public bool IsSuppSizechart { get; set; }

        public ProductCategory[] ChildCategorys { get; set; }
    }
}
