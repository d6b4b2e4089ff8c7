namespace MS.Miravia.SDK.Model.Category
{
    /// <summary>
    /// 属性值
    /// </summary>
    public class MiraviaAttributeValue
    {
        /// <summary>
        /// 属性值名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 属性值ID
        /// </summary>
        public long id { get; set; }
    }
}
