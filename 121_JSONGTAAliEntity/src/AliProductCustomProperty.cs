namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 商品的自定义属性
    /// </summary>
    public class AliProductCustomProperty
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
