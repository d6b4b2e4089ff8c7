namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model
{
    /// <summary>
    /// 订单参数,申请物流通用
    /// </summary>
    public class ShippingOrderInfo
    {
        /// <summary>
        /// 运单编号
        /// </summary>
        public string order_sn { get; set; }
        /// <summary>
        /// 包裹编号
        /// </summary>
        public string package_number { get; set; }
    }
}
