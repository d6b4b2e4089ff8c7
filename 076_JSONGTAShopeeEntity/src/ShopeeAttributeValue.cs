namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 属性的一个取值
    /// </summary>
    public class ShopeeAttributeValue
    {
        public long AttrValueId { get; set; }

        public string AttrValue { get; set; }

        public string ValueUnit { get; set; }
    }
}
