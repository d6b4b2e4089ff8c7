/*
 * Sets a chosen custom name on SKU property entries that match a category, attribute and attribute
 * value picked in the argument. The shop given to the constructor is handed to each default
 * argument, which is why a null shop is rejected up front.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Entity;
using System;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class SkupropertyCustomProcessor : ProcessorBase<SkuPropertyInfo, ProductSkuPropertyCustomAttributeArgument>
    {
        private readonly OnlineShop _currentShop;

        public SkupropertyCustomProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
        }

        public override string DataTemplateKey
        {
            get
            {
                return "SkupropertyCustomProcessor";
            }
        }

        public override  string Title
        {
            get { return "修改自定义名称"; }
        }

        protected override ProductSkuPropertyCustomAttributeArgument GetArgumentDefault()
        {
            return new ProductSkuPropertyCustomAttributeArgument(_currentShop);
        }

        /// <summary>
        /// Nothing changes unless the argument and the property list are present and the category
        /// matches. Then every entry whose AttrId and AttrValueId both match gets SkuCustomVal, so
        /// several matching entries all change. The same object is returned.
        /// </summary>
        protected override SkuPropertyInfo Process(SkuPropertyInfo value, ProductSkuPropertyCustomAttributeArgument argument)
        {
            var arg = argument;
            if (arg != null && value.SkuPropertyList != null)
            {
                if (value.CategoryId == arg.SelectedCategoryId)
                {
                    foreach (var item in value.SkuPropertyList)
                    {
                        if (item.AttrId == arg.SelectedAttribute.Id && item.AttrValueId == arg.SelectedSkuAttribute.Id)
                        {
                            item.CustomAttrValue = arg.SkuCustomVal;
                        }
                    }
                }
            }

            return value;
        }
    }
}
