using MS.Shopyy.Sdk.Model;

namespace MS.Shopyy.Sdk.Response.Order
{
    /// <summary>
    /// 获取订单列表
    /// </summary>
    public class ShopyyGetOrderListRequest: ShopModel
    {
        /// <summary>
        ///  0 时间顺序；1 时间顺序 2 价格顺序 ；3 价格顺序
        /// </summary>
        public string order_by { get; set; }

        /// <summary>
        /// 订单
        /// 0 未付款；
        /// 1 已付款； 
        /// 2 已发货；
        /// 3 交易完成；
        /// 4 已取消
        /// 5 缺货
        /// </summary>
        public string order_status { get; set; }
        /// <summary>
        /// 获取个数,不大于100,默认20
        /// </summary>
        public string page_size { get; set; }
        /// <summary>
        /// 页码数
        /// </summary>
        public string page_no { get; set; }
        /// <summary>
        /// 筛选时间类型: 
        /// 订单 
        /// 1 下单日期； 
        /// 2 支付日期；
        /// 3 发货日期；
        /// 4 完成日期
        /// </summary>
        public string time_type { get; set; }

        /// <summary>
        /// 开始日期 时间戳
        /// </summary>
        public string start_time { get; set; }
   
        /// <summary>
        /// 结束日期 时间戳
        /// </summary>
        public string end_time { get; set; }
        /// <summary>
        /// 订单编号 正则匹配
        /// </summary>
        public string itemno { get; set; }

    }
}
