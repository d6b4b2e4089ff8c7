namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 订单确认 API（新版）
    /// </summary>
    public class PackageConfirmReq
    { 
        /// <summary>
        /// Sent as the single "package_confirm_request" parameter.
        /// </summary>
        public Package_Confirm_Request package_confirm_request { get; set; } = null!;
    }

    /// <summary>
    /// 订单确认 API（新版）
    /// </summary>
    public class Package_Confirm_Request
    {
        /// <summary>
        /// 渠道类型
        /// </summary>
        public string channel_type { get; set; } = null!;
        /// <summary>
        /// 订单确认类型 1:合作伙伴确认 2:非合作伙伴确认（自寄货时，需要先调用物流方案发货，提取UG，再进行订单非合作伙伴确认）
        /// </summary>
        public int confirmation_type { get; set; }
        /// <summary>
        /// 订单渠道跟踪 UG 码
        /// </summary>
        public string? partner_tracking_ug { get; set; }
        /// <summary>
        /// 系统发货通知单
        /// </summary>
        public string? shipping_trips_id { get; set; }
        /// <summary>
        /// 卖家 id
        /// </summary>
        public long seller_id { get; set; }
    }
}
