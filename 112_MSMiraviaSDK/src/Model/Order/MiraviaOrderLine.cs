namespace MS.Miravia.SDK.Model.Order
{
    /// <summary>
    /// One line of an order, e.g. quantity 2 at 5.00 each gives product_total_amount 10.00.
    /// </summary>
    public class MiraviaOrderLine
    {
        /// <summary>
        /// 产品属性
        /// </summary>
        public string[] product_attrs { get; set; }
        /// <summary>
        /// Units on this line, which multiply product_unit_amount into the total.
        /// </summary>
        public int quantity { get; set; }
        public long product_id { get; set; }
        /// <summary>
        /// 子订单创建时间
        /// </summary>
        public long create_time { get; set; }
        /// <summary>
        /// 订单行修改时间
        /// </summary>
        public long modify_time { get; set; }
        /// <summary>
        /// 商品总金额= product_unit_amount * quantity
        /// </summary>
        public MiraviaAmountInfo product_total_amount { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string order_status { get; set; }
        /// <summary>
        /// 产品图片地址
        /// </summary>
        public string product_picture_url { get; set; }
        /// <summary>
        /// 子订单交易成功金额
        /// </summary>
        public MiraviaAmountInfo seller_order_amount { get; set; }
        /// <summary>
        /// 自定义子订单类型
        /// </summary>
        public string[] tags { get; set; }
        /// <summary>
        /// 产品标题
        /// </summary>
        public string product_title { get; set; }
        /// <summary>
        /// 商品单价
        /// </summary>
        public MiraviaAmountInfo product_unit_amount { get; set; }
        /// <summary>
        /// 子订单ID
        /// </summary>
        public long trade_orderline_id { get; set; }
        /// <summary>
        /// 产品详情访问URL
        /// </summary>
        public string product_url { get; set; }
        /// <summary>
        /// SKU ID
        /// </summary>
        public long sku_id { get; set; }
    }
}
