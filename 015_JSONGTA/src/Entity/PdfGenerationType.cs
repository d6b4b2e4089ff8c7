namespace JSON.GTA.Entity
{
    /// <summary>
    /// PDF
    /// </summary>
    public enum PdfGenerationType
    {
        /// <summary>
        /// 默认方式排序
        /// </summary>
        Default,
        /// <summary>
        /// 货号排序
        /// </summary>
        Sort,
        /// <summary>
        /// SKU排序
        /// </summary>
        Sku,
        /// <summary>
        /// 默认类型
        /// </summary>
        Invoice,
        /// <summary>
        /// 跨境物流
        /// </summary>
        Invoice2
    }
}
