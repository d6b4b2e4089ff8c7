namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 关联商品
    /// </summary>
    public class ShopyyContactProduct
    {
        /// <summary>
        /// 关联类型
        /// </summary>
        public ContactTypeEnum ContactType { get; set; }

        /// <summary>
        /// 店铺产品编号
        /// </summary>
        public string StoreSku { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { get; set; }

        /// <summary>
        /// 主图
        /// </summary>
        public string Image { get; set; }
    }
}
