namespace Ms.Lazada.Model
{
    /// <summary>
    /// 单据类型
    /// </summary>
    public enum DocType
    {
        /// <summary>
        /// 发票
        /// </summary>
        invoice,
        /// <summary>
        /// 运输标签
        /// </summary>
        shippingLabel,
        /// <summary>
        /// 运营商清单
        /// </summary>
        carrierManifest
    }
}
