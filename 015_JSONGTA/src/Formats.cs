namespace JSON.GTA
{
    /// <summary>
    /// Texts with placeholders that the order windows format.
    /// </summary>
    public static class Formats
    {
        /// <summary>{0}: the share of the orders already sent (0 to 1).</summary>
        public static string SubmittingOrder { get; } = "正在提交订单({0:P0})...";

        /// <summary>Shown while a platform's category tree is fetched again.</summary>
        public static string RefreshProductCategory { get; } = "正在刷新产品类目...";

        /// <summary>
        /// {0} the platform, {1} the carrier: title of the delivery-method mapping dialog.
        /// </summary>
        public static string LogisticsWayMappingTitle { get; } = "{0}物流方式与{1}渠道映射";
    }
}
