using System.ComponentModel.DataAnnotations;
using Ms.Lazada.Model.Response;
using Ms.Lazada.Model;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 账户类型.
    /// </summary>
    public enum AccountType : byte
    {
        buyer = 1,
        seller = 2
    }

    /// <summary>
    /// 消息状态.
    /// </summary>
    public enum MessageStatus : byte
    {
        normal = 0,
        recall = 1
    }

    /// <summary>
    /// 消息模板.
    /// </summary>
    public enum MessageTemplate
    {
        /// <summary>
        /// 文本.
        /// </summary>
        [Display(Name = "文本")]
        Txt = 1,

        /// <summary>
        /// 系统消息.
        /// </summary>
        [Display(Name = "系统消息")]
        SysMsg = 2,

        /// <summary>
        /// 图片.
        /// </summary>
        [Display(Name = "图片")]
        Img = 3,

        /// <summary>
        /// 表情.
        /// </summary>
        [Display(Name = "表情")]
        Emoji = 4,

        /// <summary>
        /// 商品
        /// </summary>
        [Display(Name = "商品")]
        Item = 10006,

        /// <summary>
        /// 订单
        /// </summary>
        [Display(Name = "订单")]
        Order = 10007,

        /// <summary>
        /// 优惠券卡片
        /// </summary>
        [Display(Name = "优惠券卡片")]
        Discounts = 10008,

        /// <summary>
        /// 关注卡片
        /// </summary>
        [Display(Name = "关注卡片")]
        Follow = 10010,

        /// <summary>
        /// 自动回复卡片
        /// </summary>
        [Display(Name = "自动回复卡片")]
        AutoReply = 10015,

        /// <summary>
        /// 退款卡片
        /// </summary>
        [Display(Name = "退款卡片")]
        Refund = 10011,

        /// <summary>
        /// 物流卡片 (the numbers of these four cards are not given by the code)
        /// </summary>
        [Display(Name = "物流卡片")]
        ShipInfo = 10009,

        [Display(Name = "商品问答卡片")]
        ItemQA = 10012,

        [Display(Name = "领券卡片")]
        Coupon = 10013,

        [Display(Name = "评价卡片")]
        GoodsReview = 10014
    }

    /// <summary>
    /// 消息类型.
    /// </summary>
    public enum MessageType : byte
    {
        userSend = 1,
        systemSend = 2
    }

    /// <summary>
    /// 消息等级
    /// </summary>
    public enum MsgRank : byte
    {
        [Display(Name = "白")]
        White = 0,

        [Display(Name = "红")]
        Red = 1,

        [Display(Name = "橙")]
        Orange = 2,

        [Display(Name = "绿")]
        Green = 3,

        [Display(Name = "蓝")]
        Blue = 4,

        [Display(Name = "紫")]
        Purple = 5
    }

    /// <summary>
    /// 订单状态.
    /// </summary>
    public enum OrderStatus
    {
        /// <summary>
        /// Names must match the status text the server sends, since statuses are parsed by name;
        /// none is the fallback for anything unknown.
        /// </summary>
        [Display(Name = "未知")]
        none,
        [Display(Name = "未付款")]
        unpaid,
        [Display(Name = "待处理")]
        pending,
        [Display(Name = "已取消")]
        canceled,
        [Display(Name = "已发货")]
        shipped,
        [Display(Name = "已交付")]
        delivered,
        [Display(Name = "已退回")]
        returned,
        [Display(Name = "准备发货")]
        ready_to_ship,
        [Display(Name = "失败")]
        failed,
        packed

    }

    /// <summary>
    /// 已读状态.
    /// </summary>
    public enum ReadStatus : byte
    {
        [Display(Name = "已读")]
        Read = 0,
        [Display(Name = "未读")]
        UnRead = 1
    }
}
