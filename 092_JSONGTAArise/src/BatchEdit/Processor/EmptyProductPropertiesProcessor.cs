/*
 * Removes the selected attribute from the property list of items whose category matches the chosen
 * one. The choice is made through EmptyProductAttributeArgument.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Arise.BatchEdit.Model;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using System.Linq;
using System.Windows;
using JSON.GTA.Utilities;
using JSON.GTA.Arise.BLL;
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class EmptyProductPropertiesProcessor : ProcessorBase<PropertiesInfo, EmptyProductAttributeArgument>
    {
        private readonly OnlineShop _currentShop;

        public EmptyProductPropertiesProcessor(OnlineShop currentShop)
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
                return "EmptyProductPropertiesProcessor";
            }
        }
        public override string Title
        {
            get { return "清空指定属性值"; }
        }
        protected override EmptyProductAttributeArgument GetArgumentDefault()
        {
            // Each default argument is built for the shop given to this processor, so it loads
            // that shop's attributes.
            return new EmptyProductAttributeArgument(_currentShop);
        }

        protected override PropertiesInfo Process(PropertiesInfo value, EmptyProductAttributeArgument argument)
        {
            var arg = argument;
            // Items from other categories pass through untouched.
            if ((arg != null) && (value.CategoryId == arg.SelectedCategoryId))
            {
                var list = new List<AriseProductProperty>();
                if (value.ProductProperties != null)
                {
                    list.AddRange(value.ProductProperties);
                    list.RemoveAll((p) =>
                    {
                        // Every property with the matching AttrNameId is removed. For ids 10, 20,
                        // 10 with attribute 10 selected, only 20 remains.
                        return (p.AttrNameId == arg.SelectedAttribute?.Id);
                    });
                }
                // A new array is always assigned for a matching item, so a null property list
                // becomes an empty array.
                value.ProductProperties = list.ToArray();
            }
            return value;
        }
    }
}
