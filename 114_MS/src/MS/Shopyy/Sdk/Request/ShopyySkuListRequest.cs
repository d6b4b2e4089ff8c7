namespace MS.Shopyy.Sdk.Request
{
    /// <summary>
    /// Unset nullable filters are dropped by Conver, and so are blank code strings.
    /// </summary>
    public class ShopyySkuListRequest
    {
        /// <summary>
        /// 每页展示条数
        /// </summary>
        public int? page_size { get; set; }
        /// <summary>
        /// 页码
        /// </summary>
        public int? page_no { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string goods_codeno { get; set; }
        public string sku_codeno { get; set; }

        public int? is_instock { get; set; }
        /// <summary>
        /// 预约打开有效 1 升序 2 降序 若未传参数，则按照创建月日期主键id降序显示
        /// </summary>
        public long? order_by { get; set; }
    }
}
