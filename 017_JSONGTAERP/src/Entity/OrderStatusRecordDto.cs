using System;
using JSON.GTA.ERP.Enum;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单状态修改前状态
    /// </summary>
    public class OrderStatusRecordDto
    {
        /// <summary>
        /// 订单Id
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        public OrderStatusEnum BeforeOrderStatus { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
