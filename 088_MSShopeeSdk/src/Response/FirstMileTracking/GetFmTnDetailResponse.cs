using MS.Shopee.Sdk.Enum;
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Response.FirstMileTracking
{
    /// <summary>
    /// Detail of one first-mile tracking number and the orders bound to it.
    /// </summary>
    public class GetFmTnDetailResponse : BaseResponseDto
    {
        /// <summary>
        /// 物流渠道id
        /// </summary>
        public uint logistic_id { get; set; }
        /// <summary>
        /// fm_tn 号
        /// </summary>
        public string fm_tn { get; set; }
        /// <summary>
        /// 物流渠道
        /// </summary>
        public string shipment_method { get; set; }

        /// <summary>
        /// FT单据的状态
        /// </summary>
        public FMStatusEnum status { get; set; }

        /// <summary>
        /// 订单列表
        /// </summary>
        public List<OrderInfo> orders { get; set; }

        /// <summary>
        /// 申报日期
        /// </summary>
        public DateTime? declare_date { get; set; }

        public class OrderInfo
        { 
            /// <summary>
            /// 订单编号
            /// </summary>
            public string ordersn { get; set; }
            /// <summary>
            /// 订单在Kerrypos的ID
            /// </summary>
            public string forder_id { get; set; }

            /// <summary>
            /// Last-leg tracking number of the order, beside the first-mile one.
            /// </summary>
            public string sls_tn { get; set; }
        }
    }
}
