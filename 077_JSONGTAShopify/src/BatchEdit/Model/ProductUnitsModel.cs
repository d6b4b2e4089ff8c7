/*
 * Lets the user pick one ShopifyWeightUnit and writes it to every variant of a product. The read
 * and refresh delegates both return the same array, built once per instance by enumerating the
 * enum. Values compare by plain equality.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal class ProductUnitsModel : ComboModelBase<ShopifyWeightUnit>
    {
        readonly OnlineShop _currentShop;
        /// <summary>
        /// Enum.GetValues returns the members sorted by underlying value, so the units appear in
        /// that order.
        /// </summary>
        readonly ShopifyWeightUnit[] ProductUnits = Enum.GetValues(typeof(ShopifyWeightUnit)).OfType<ShopifyWeightUnit>().ToArray();

        public ProductUnitsModel(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title => "价格与规格:重量单位";

        protected override Func<ShopifyWeightUnit, ShopifyWeightUnit, bool> CreateCompareMethod()
        {

            return (ShopifyWeightUnit obj1, ShopifyWeightUnit obj2) =>
            {
                return obj1 == obj2;
            };

            
        }

        protected override Func<IEnumerable<ShopifyWeightUnit>> CreateReadItemsMethod()
        {

            return () =>
            {
                return ProductUnits;
            };
        }

        protected override Func<IEnumerable<ShopifyWeightUnit>> CreateRefreshItemsMethod()
        {

            return () =>
            {
                return ProductUnits;
            };
        }

        protected override ShopifyWeightUnit GetValue(ShopifyProduct product)
        {
            // Always reports kg as the current value, whatever unit the variants actually use.
            return ShopifyWeightUnit.kg;
        }

        protected override void SetValue(ref ShopifyProduct product, ShopifyWeightUnit value)
        {
            // A product with a null or empty variant list is left unchanged.
            if (product.Variants != null && product.Variants.Count > 0)
            {
                foreach (ShopifyVariantInfo item in product.Variants)
                {
                    item.WeightUnit = value;
                }
            }
        }
    }
}
