/*
 * Holds one common SKU property: its id, its name, whether it is system-provided, and its
 * selectable values.
 */
namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 常用规格属性
    /// </summary>
    public class CommonSkuProperty
    {
        public int PropertyId { get; set; }

        public string PropertyName { get; set; }

        /// <summary>
        /// 系统自带
        /// </summary>
        public bool IsSystem { get; set; }

        public CommonSkuPropertyValue[] PropertyValues { get; set; }
    }
}
