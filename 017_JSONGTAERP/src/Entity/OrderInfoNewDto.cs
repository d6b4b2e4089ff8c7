/*
 * Flat order record: identifiers for the platform order, its shop and enterprise, status enums,
 * merge and split state, platform and local timestamps, money amounts with currency, and buyer and
 * payment details; it only holds data.
 */
using System;
using JSON.GTA.ERP.Enum;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单（新），与合并拆分记录互转
    /// </summary>
    public class OrderInfoNewDto
    {
        public int Id { get; set; }

        public string OnlineOrderNo { get; set; }

        public string SubmitOnlineOrderNo { get; set; }

        public int ShopId { get; set; }

        public int EnterpriseId { get; set; }

        /// <summary>
        /// PlatformType defaults to 0, which is Lazada, when the field is never set.
        /// </summary>
        public PlatformType PlatformType { get; set; }

        public OrderStatusEnum OrderStatus { get; set; }

        public OnlineOrderStatus OnlineOrderStatus { get; set; }

        public MergeSplitStatus MergeSplitStatus { get; set; }

        public int OrderType { get; set; }

        /// <summary>
        /// The timestamps are non-nullable, so an unset one reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime OnlineCreateTime { get; set; }

        public DateTime OnlineModifiedTime { get; set; }

        public DateTime PaymentTime { get; set; }

        public DateTime ExpiredTime { get; set; }

        public DateTime CreationTime { get; set; }

        public DateTime ModifiedTime { get; set; }

        public decimal Amount { get; set; }

        public decimal PaymentAmount { get; set; }

        public decimal BuyerFreightAmount { get; set; }

        public string Currency { get; set; }

        public string OnlineRemark { get; set; }

        public string BuyerLoginId { get; set; }

        public string PaymentMethod { get; set; }

        public bool IsCoD { get; set; }

        public bool IsWishAdvancedLogistics { get; set; }
    }
}
