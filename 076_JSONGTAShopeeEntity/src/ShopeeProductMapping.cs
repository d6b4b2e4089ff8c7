namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 采集属性值与类目属性值的匹配
    /// </summary>
    public class ShopeeProductMapping
    {
        public long ProductCategoryId { get; set; }

        public string SourceAttrName { get; set; }

        public string SourceAttrValue { get; set; }

        public long TargetAttrId { get; set; }

        public string TargetAttrValue { get; set; }

        public string CountrySite { get; set; }
    }
}
