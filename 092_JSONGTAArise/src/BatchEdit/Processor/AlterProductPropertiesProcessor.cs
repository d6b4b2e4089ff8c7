/*
 * Overwrites selected attribute values on products of one category. The argument carries the
 * chosen category id and attribute values. Process only touches products in that category,
 * replacing any existing property with the same attribute name id and appending the rest.
 * ResetArgument builds a fresh argument but keeps the selected category.
 */
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    using JSON.GTA.Arise.BatchEdit.Model;
    using JSON.GTA.Arise.Entity;
    using JSON.GTA.BatchEditBase;
    using JSON.GTA.Entity;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// 修改属性的处理器.
    /// </summary>
    class AlterProductPropertiesProcessor : ProcessorBase<PropertiesInfo, ProductAttributeArgument>
    {
        private readonly OnlineShop _currentShop;

        public AlterProductPropertiesProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException(nameof(currentShop));
            }

            _currentShop = currentShop;
        }

        public override string Title
        {
            get
            {
                return "修改指定属性(将覆盖旧的属性值)";
            }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "AlterProductPropertiesProcessor";
            }
        }

        protected override ProductAttributeArgument GetArgumentDefault()
        {
            return new ProductAttributeArgument(_currentShop);
        }

        protected override PropertiesInfo Process(PropertiesInfo value, ProductAttributeArgument argument)
        {
            // Products in any other category pass through unchanged.
            if (argument != null && value.CategoryId == argument.SelectedCategoryId)
            {
                var newProperties = argument.SelectedAttribute.GetProperties().ToList();

                List<AriseProductProperty> properties = new List<AriseProductProperty>();

                if (value.ProductProperties != null)
                {
                    properties.AddRange(value.ProductProperties);

                    // Existing properties whose AttrNameId matches any new property are dropped.
                    // For example, existing ids 1 and 2 with new ids 2 and 3 leave only id 1 here.
                    properties.RemoveAll(p => newProperties.Contains(p2 => p2.AttrNameId == p.AttrNameId));

                }

                // The new properties are appended after the kept ones, so the example above ends
                // as 1, 2 (new value), 3; a product with null properties ends with the new ones
                // only.
                properties.AddRange(newProperties);

                value.ProductProperties = properties.ToArray();
            }

            return value;
        }

        public override void ResetArgument()
        {
            // Keeping the category id lets a reset clear the attribute values without making the
            // user pick the category again.
            var argument = new ProductAttributeArgument(_currentShop);
            argument.SelectedCategoryId = this.Argument.SelectedCategoryId;
            this.Argument = argument;
        }
    }
}
