/*
 * Lets the user pick one value of ShopifyInventoryPolicy and writes it to every variant of a
 * product. The read and refresh delegates both return the same array, built once per instance by
 * enumerating the enum. Values compare by plain equality.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal class InventoryPolicyModel : ComboModelBase<ShopifyInventoryPolicy>
    {
        readonly OnlineShop _currentShop;
        /// <summary>
        /// Enum.GetValues returns the members sorted by underlying value, so the choices appear in
        /// that order.
        /// </summary>
        readonly ShopifyInventoryPolicy[] InventotrPolicys = Enum.GetValues(typeof(ShopifyInventoryPolicy)).OfType<ShopifyInventoryPolicy>().ToArray();

        public InventoryPolicyModel(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title => "价格与规格:库存策略";

        protected override Func<ShopifyInventoryPolicy, ShopifyInventoryPolicy, bool> CreateCompareMethod()
        {

            return (ShopifyInventoryPolicy obj1, ShopifyInventoryPolicy obj2) =>
            {
                return obj1 == obj2;
            };

            
        }

        protected override Func<IEnumerable<ShopifyInventoryPolicy>> CreateReadItemsMethod()
        {

            return () =>
            {
                return InventotrPolicys;
            };
        }

        protected override Func<IEnumerable<ShopifyInventoryPolicy>> CreateRefreshItemsMethod()
        {

            return () =>
            {
                return InventotrPolicys;
            };
        }

        protected override ShopifyInventoryPolicy GetValue(ShopifyProduct product)
        {
            // Always reports deny as the current value, whatever the variants actually hold.
            return ShopifyInventoryPolicy.deny;
        }

        protected override void SetValue(ref ShopifyProduct product, ShopifyInventoryPolicy value)
        {
            // A product with a null or empty variant list is left unchanged.
            if (product.Variants != null && product.Variants.Count > 0)
            {
                foreach (ShopifyVariantInfo item in product.Variants)
                {
                    item.InventoryPolicy = value;
                }
            }
        }
    }
}
