/*
 * Lists the first-mile logistics channels open to a shop, each with its channel id, name and
 * shipment method type.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Response.FirstMileTracking
{
    public class GetShopFirstMileChannelResponse : BaseResponseDto
    {
        /// <summary>
        /// 物流渠道信息
        /// </summary>
        public List<Logistics> logistics { get; set; }

        /// <summary>
        /// A channel's uint logistic_id has the same type as the logistic_id that
        /// FirstMileCodeBindOrderRequest sends.
        /// </summary>
        public class Logistics
        {
            /// <summary>
            /// logisticID，卖方发货时总单参数
            /// </summary>
            public uint logistic_id { get; set; }

            /// <summary>
            /// 物流提供的渠道名
            /// </summary>
            public string logistic_name { get; set; }

            /// <summary>
            /// 物流服务商类型
            /// </summary>
            public string shipment_method { get; set; }
        }
    }
}
