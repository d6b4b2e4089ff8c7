namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 常用规格属性值
    /// </summary>
    public class CommonSkuPropertyValue
    {
        public string PropertyValue { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect { get; set; }
    }
}
