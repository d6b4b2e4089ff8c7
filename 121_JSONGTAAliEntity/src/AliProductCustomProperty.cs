namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 商品的自定义属性
    /// </summary>
    public class AliProductCustomProperty
    {
        public string Name { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// The message shown on a row whose name repeats an earlier row's; null when none.
        /// </summary>
        public string NameList { get; set; }
    }
}
