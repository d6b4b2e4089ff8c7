/*
 * Builds the choices for mapping a collected property to a platform attribute. Create always puts
 * an Invalid-type entry first. It then wraps each given ProductAttr as a System-type entry and
 * leaves out the ones that are ProductAttrNameForSku. Both constructors are private, so Create is
 * the only way to get instances. ToString shows the attribute's Name for System entries and a
 * DisplayHelper name for other types.
 */
using System.Collections.Generic;
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.ViewModel
{
    /// <summary>
    /// 属性选项
    /// </summary>
    public class AttributeOption
    {
        /// <summary>
        /// 创建属性选项列表
        /// </summary>
        /// <param name="productAttributeList">系统上已有的属性</param>
        /// <returns></returns>
        public static List<AttributeOption> Create(ProductAttr[] productAttributeList)
        {
            List<AttributeOption> options = new List<AttributeOption>();
            // The Invalid entry is added even when the input is null, so the list is never empty;
            // null input gives exactly one entry.
            options.Add(new AttributeOption(AttributeOptionType.Invalid));
            if (productAttributeList != null)
            {
                foreach (ProductAttr productAttr in productAttributeList)
                {
                    AttributeOption option = new AttributeOption(productAttr);
                    // Example: three attributes, one of them a SKU attribute, give three entries:
                    // Invalid plus the two others.
                    if (!option.IsSku)
                    {
                        options.Add(option);
                    }
                }
            }
            return options;
        }

        private AttributeOption(AttributeOptionType type)
        {
            OptionType = type;
        }

        private AttributeOption(ProductAttr productAttribute)
            : this(AttributeOptionType.System)
        {
            ProductAttribute = productAttribute;
            IsSku = ProductAttribute is ProductAttrNameForSku;
        }

        /// <summary>
        /// 选项类型
        /// </summary>
        public AttributeOptionType OptionType { get; private set; }
        /// <summary>
        /// 产品属性
        /// </summary>
        public ProductAttr ProductAttribute { get; private set; }
        /// <summary>
        /// 是否SKU
        /// </summary>
        public bool IsSku { get; private set; }
        /// <summary>
        /// 显示的内容
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (OptionType == AttributeOptionType.System)
            {
                // ProductAttribute is set only by the System constructor, so this branch is the
                // one that reads it.
                return ProductAttribute.Name;
            }
            return DisplayHelper.GetDisplayName(OptionType);
        }
    }
}
