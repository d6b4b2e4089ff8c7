namespace JSON.GTA.Entity
{
    /// <summary>
    /// 数据维度类型
    /// </summary>
    public enum AliDiagnosisType
    {
        /// <summary>
        /// 标题维度
        /// </summary>
        RetrieveProduct,
        /// <summary>
        /// 图片维度
        /// </summary>
        RetrieveProductImages,
        /// <summary>
        /// 属性维度
        /// </summary>
        RetrieveProductAttribute,
        /// <summary>
        /// 自检: the shop's own check of a product
        /// </summary>
        Self,
    }
}
