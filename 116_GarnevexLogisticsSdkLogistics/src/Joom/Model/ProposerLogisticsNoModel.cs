/*
 * Holds the data for a Joom submission: the token, online order ids and tracking provider, plus
 * more fields that the Joom provider's conversion leaves at their defaults.
 * SetProposerLogisticsNoModel has the same shape as the reply the provider reads: a numeric code,
 * a success flag, an error text and a nested data object with the tracking number.
 */
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;

namespace Garnevex.Logistics.Sdk.Logistics.Joom.Model
{
    class ProposerLogisticsNoModel:ShopAccountModel
    {
        /// <summary>
        /// 授权token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 线上订单编号
        /// </summary>
        public string[] Ids { get; set; }

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string TrackingProvider { get; set; }

        #region 备用字段

       
        /// <summary>
        /// 提单商品明细(列表)重量误差率是否固定
        /// </summary>
        public bool FixWeight { get; set; }

        /// <summary>
        /// 线上订单ID列表
        /// </summary>
        public string ChannelId { get; set; }

        /// <summary>
        /// 是否由物流公司门到门提货并送达货代仓库
        /// </summary>
        public bool Pickup { get; set; }

        /// <summary>
        /// 物流仓库编码
        /// </summary>
        public bool WarehouseId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string ShipNote { get; set; }
        #endregion

    }

    public class SetProposerLogisticsNoModel
    {
        public int code { get; set; }

        public bool IsSuccess { get; set; }

        public string Error { get; set; }

        public Data data { get; set; }

        /// <summary>
        /// On success, trackingNumber is the value that the Joom provider copies into the result's
        /// TrackingNo.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// CN:追踪号,joom授权物流提交订单号
            /// </summary>
            public string trackingNumber { get; set; }

            /// <summary>
            /// 物流商发运单号
            /// </summary>
            public string shippingOrderNumber { get; set; }
        }
    }
}
