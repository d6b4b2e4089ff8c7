/*
 * Request body for binding orders to a first-mile tracking number (fm_tn). It names the orders,
 * the fm_tn, the shipment method and logistic channel, the package volume, weight and dimensions,
 * and the country area.
 */
using MS.Shopee.Sdk.Enum;
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Request.FirstMileTracking
{
    public class FirstMileCodeBindOrderRequest
    {
        /// <summary>
        /// The orders to bind; they share the one fm_tn, shipment method and package figures of
        /// this request.
        /// </summary>
        public List<OrderInfo> order_list { set; get; }
        public string fm_tn { set; get; }
        public string shipment_method { set; get; }
        public uint logistic_id { set; get; }

        /// <summary>
        /// 包裹体积 单位：立方厘米（正数，最多4位小数）
        /// </summary>
        public float volume { set; get; }

        /// <summary>
        /// 包裹重量 单位：kg（正数，最多4位小数 例如 25.2232）
        /// </summary>
        public float weight { set; get; }

        /// <summary>
        ///  包裹宽度 单位cm（正整数）
        /// </summary>
        public float width { set; get; }

        /// <summary>
        ///  包裹长度 单位cm（正整数）
        /// </summary>
        public float length { set; get; }

        /// <summary>
        ///  包裹高度 单位cm（正整数）
        /// </summary>
        public float height { set; get; }

        public CountryEnum area { set; get; }

        /// <summary>
        /// One order to bind, identified by its ordersn together with its forder_id.
        /// </summary>
        public class OrderInfo
        {
            public string ordersn { set; get; }
            public string forder_id { set; get; }
        }
    }
}
