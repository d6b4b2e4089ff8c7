/*
 * Batch-assigns a product to a custom collection chosen from a list held by a per-shop
 * ProductCollectsBLL. Reading the items returns the BLL's Datas, and a refresh asks the BLL to
 * load before returning Datas. Applying a choice copies its CollectId onto the product.
 */
using System.Collections.Generic;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 模板集合
    /// </summary>
    class ProductCollectsModel : ComboModelBase<ShopifyCustomCollects>
    {
        private readonly OnlineShop _currentShop;
        private readonly ProductCollectsBLL collectsBLL;
        public ProductCollectsModel(OnlineShop currentShop)
        {
            this._currentShop = currentShop;
            collectsBLL = ProductCollectsBLL.EnsureInstance(currentShop);
        }

        public override string Title
        {
            get { return "模块集合"; }
        }

        protected override System.Func<ShopifyCustomCollects, ShopifyCustomCollects, bool> CreateCompareMethod()
        {
            // Items are matched with the == operator.
            return (obj1, obj2) => obj1 == obj2;
        }

        protected override System.Func<IEnumerable<ShopifyCustomCollects>> CreateReadItemsMethod()
        {
            return () => (collectsBLL.Datas);
        }

        protected override System.Func<IEnumerable<ShopifyCustomCollects>> CreateRefreshItemsMethod()
        {
            return () =>
            {
                // Datas is returned as it stands once the load call returns.
                collectsBLL.AsyncLoadDatas();
                return (collectsBLL.Datas);
            };
        }

        protected override ShopifyCustomCollects GetValue(ShopifyProduct product)
        {
            // No value is read from the product, so null is the starting value.
            return null;
        }

        protected override void SetValue(ref ShopifyProduct product, ShopifyCustomCollects value)
        {
            // Only CollectId is copied from the chosen collection.
            product.CollectId = value.CollectId;
        }
    }
}
