/*
 * Carries a product's property array together with the category id those properties belong to, as
 * the value a properties edit rule reads and replaces.
 */
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 产品属性信息，封装基本的对象信息
    /// </summary>
    class PropertiesInfo
    {
        /// <summary>
        /// 所适用的类目ID
        /// </summary>
        public long CategoryId { get; private set; }
        /// <summary>
        /// 适用类目的属性信息
        /// </summary>
        public AriseProductProperty[] ProductProperties { get; set; }
        public PropertiesInfo(AriseProductProperty[] productProperties, long? categoryId)
        {
            // A missing category id is stored as 0, so null and 0 look the same afterwards.
            if (categoryId != null)
            {
                CategoryId = categoryId.Value;
            }
            else
            {
                CategoryId = 0;
            }
            ProductProperties = productProperties;
        }
    }
}
