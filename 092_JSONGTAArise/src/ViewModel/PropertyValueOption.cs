/*
 * Turns a property's raw values into per-value entries for a chosen platform attribute. Create
 * returns null unless the option is System-type. Otherwise it makes one entry per value, each
 * holding the result of ProductAttribute.Clone(). The constructor then fills that attribute. It
 * first asks MappingBLL for mapped properties by category, property name and value, and applies
 * them with SetProperties. If the lookup returns null, it puts the raw value into the attribute
 * according to its subtype.
 */
using System.Collections.Generic;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.BLL;

namespace JSON.GTA.Arise.ViewModel
{
    /// <summary>
    /// 属性值选项
    /// </summary>
    public class PropertyValueOption
    {
        /// <summary>
        /// 属性选项
        /// </summary>
        public PropertyOption Owner { get; private set; }
        /// <summary>
        /// 属性值
        /// </summary>
        public string Value { get; private set; }
        /// <summary>
        /// 属性
        /// </summary>
        public ProductAttr ProductAttribute { get; private set; }
        /// <summary>
        /// 创建属性值选项列表
        /// </summary>
        /// <param name="owner">属性选项</param>
        /// <param name="attrbuteOption">属性选项</param>
        /// <param name="valueList">属性值列表</param>
        /// <returns></returns>
        public static List<PropertyValueOption> Create(PropertyOption owner, AttributeOption attrbuteOption , List<string> valueList)
        {
            if (attrbuteOption != null && attrbuteOption.OptionType == AttributeOptionType.System)
            {
                List<PropertyValueOption> options = new List<PropertyValueOption>();
                // valueList must not be null on the System path, because foreach over null throws.
                foreach (string value in valueList)
                {
                    options.Add(new PropertyValueOption(owner, value, attrbuteOption.ProductAttribute.Clone()));
                }
                return options;
            }
            return null;
        }
        private PropertyValueOption(PropertyOption owner, string value, ProductAttr productAttribute)
        {
            Owner = owner;
            Value = value;
            ProductAttribute = productAttribute;
            //
            //读取属性值关联的属性
            //
            List<AriseProductProperty> productPropertyList = new MappingBLL().ReadAttributeValue(Owner.CategoryID, Owner.Name, Value);
            // A non-null result, even an empty one, takes priority over copying the raw value
            // below.
            if (productPropertyList != null)
            {
                ProductAttribute.SetProperties(productPropertyList);
            }
            else if (productAttribute is ProductAttrNameForRichText)
            {
                ((ProductAttrNameForRichText)(object)productAttribute).Value = value;
            }
            else if (productAttribute is ProductAttrNameForText)
            {
                ((ProductAttrNameForText)(object)productAttribute).Value = value;
            }
            else if (productAttribute is ProductAttrNameForEnumInput)
            {
                ((ProductAttrNameForEnumInput)(object)productAttribute).SelectedItem = value;
            }
        }
    }
}
