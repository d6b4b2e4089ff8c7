namespace Ms.Lazada.Model.ProductModel
{
    /// <summary>
    /// 批量更新多个SKU的价格和库存信息构建的XML格式
    /// </summary>
    public class UpdatePriceQuantity
    {
        /// <summary>
        /// 本地商家SKU ID
        /// </summary>
        public string SellerSku { get; set; }

        /// <summary>
        /// 库存
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 折后价
        /// </summary>
        public double? SalePrice { get; set; }

        /// <summary>
        /// 促销开始时间(ISO8601 : yyyy-mm-dd hh:mm)
        /// </summary>
        public string SaleStartDate { get; set; }

        /// <summary>
        /// 促销结束时间(ISO8601 : yyyy-mm-dd hh:mm)
        /// </summary>
        public string SaleEndDate { get; set; }
    }
}
