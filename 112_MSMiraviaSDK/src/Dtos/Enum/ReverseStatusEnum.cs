/*
 * Statuses a reverse request can report, numbered 0 to 19 in order, with Chinese labels in
 * Description.
 */
using System;
using System.ComponentModel;

namespace MS.Miravia.SDK.Dtos.Enum
{
    /// <summary>
    /// With no string converter, Json.NET writes the number, so renumbering a member changes the
    /// value sent and the value read.
    /// </summary>
    public enum ReverseStatusEnum
    {
        /// <summary>
        /// Values are explicit, so an added member needs its own unused number, 20 or above here.
        /// </summary>
        [Description("请求初始化")]
        REQUEST_INITIATE = 0,

        [Description("请求拒绝")]
        REQUEST_REJECT = 1,

        [Description("请求取消")]
        REQUEST_CANCEL = 2,

        [Description("取消成功")]
        CANCEL_SUCCESS = 3,

        [Description("换货")]
        REPLACE_PENDING = 4,

        [Description("替换等待审核")]
        REPLACE_WAIT_AUDIT = 5,

        [Description("替换成功")]
        REPLACE_SUCCESS = 6,

        [Description("退款")]
        REFUND_PENDING = 7,

        [Description("退款授权")]
        REFUND_AUTHORIZED = 8,

        [Description("退款成功")]
        REFUND_SUCCESS = 9,

        [Description("拒绝退款")]
        REFUND_REJECT = 10,

        [Description("请求完成")]
        REQUEST_COMPLETE = 11,

        [Description("卖家同意退货")]
        SELLER_AGREE_RETURN = 12,

        [Description("卖家拒绝退货")]
        SELLER_REJECT_RETURN = 13,

        [Description("买家退货")]
        BUYER_RETURN_ITEM = 14,

        [Description("卖家同意退款")]
        SELLER_AGREE_REFUND = 15,

        [Description("卖家拒绝退款")]
        SELLER_REJECT_REFUND = 16,

        [Description("CS批准")]
        CS_APPROVING = 17,

        [Description("同意取消订单")]
        AGREE_CANCEL_ORDER = 18,

        [Description("拒绝取消订单")]
        REJECT_CANCEL_ORDER = 19
    }
}
