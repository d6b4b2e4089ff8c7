namespace MS.Shopee.Sdk.Model
{
    /// <summary>
    /// One logistics channel attached to a product; fees are plain doubles with no currency field
    /// of their own.
    /// </summary>
    public class LogisticsInfo
    {
        /// <summary>
        /// Logistic ID
        /// </summary>
        public long LogisticsId { get; set; }

        /// <summary>
        /// Logistic name
        /// </summary>
        public string LogisticsName { get; set; }

        /// <summary>
        /// Logistic is enabled or not
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Shipping fee
        /// </summary>
        public double ShippingFee { get; set; }

        /// <summary>
        /// The size id of logistics
        /// </summary>
        public long SizeId { get; set; }

        /// <summary>
        /// Free shipping fee
        /// </summary>
        public bool IsFree { get; set; }

        /// <summary>
        /// Estimated shipping fee
        /// </summary>
        public double EstimatedShippingFee { get; set; }
    }
}
