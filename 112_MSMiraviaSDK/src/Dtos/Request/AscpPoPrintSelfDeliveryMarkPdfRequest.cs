namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 合并打印自送入仓箱唛
    /// </summary>
    public class AscpPoPrintSelfDeliveryMarkPdfRequest
    {
        /// <summary>
        /// 预约单号
        /// </summary>
        public string self_delivery_no { get; set; }

        /// <summary>
        /// 商家未登录id    必填
        /// </summary>
        public long channel_user_id { get; set; }

        /// <summary>
        /// 默认A4 可选择标签A5  大标签A6（不打印装箱单）可空值
        /// </summary>
        public string print_size { get; set; }

        /// <summary>
        /// 总箱数
        /// </summary>
        public int total_box_cnt { get; set; }

        /// <summary>
        /// 商家类型    必填
        /// </summary>
        public long biz_type { get; set; }
    }
}
