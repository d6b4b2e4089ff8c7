namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 根据 operate_way 解析的订单是第三方物流还是平台物流订单，分为 2 种情况返回物流商列表。
    /// </summary>
    public class LogisticsPackageReq { public package_operate_request package_operate_request { get; set; } = null!; }

    /// <summary>
    /// 根据 operate_way 解析的订单是第三方物流还是平台物流订单，分为 2 种情况返回物流商列表。
    /// </summary>
    public class package_operate_request
    {
        /// <summary>
        /// 卖家 id
        /// </summary>
        public long seller_id { get; set; }
        /// <summary>
        /// 操作方式
        /// </summary>
        public string operate_way { get; set; } = null!;
        /// <summary>
        /// 解析订单 id
        /// </summary>
        public string trade_order_id { get; set; } = null!;
        /// <summary>
        /// 解析订单商品行 id 列表
        /// </summary>
        public string[]? trade_order_item_id_list { get; set; }
        /// <summary>
        /// 渠道类型
        /// </summary>
        public string channel_type { get; set; } = null!;
    }
}
