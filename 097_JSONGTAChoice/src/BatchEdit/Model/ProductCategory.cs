/*
 * Two category batch-edit models that use the same category-changing processor. On a real category
 * change, ProductCategory drops the system properties and SKU properties and collapses the SKUs to
 * one. ProductCategoryNoClearProperty only writes the new CategoryId and keeps everything else.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    internal class ProductCategory : SimpleModelBase<long>
    {
        private readonly OnlineShop _currentShop;
        public override string Category { get; set; } = "属性";

        public ProductCategory(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        #region IModel Members

        public override string Title
        {
            get { return "类目"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new[] { new AlterProductCategoryProcessor(_currentShop) };
        }

        protected override long GetValue(ChoiceProductInfo product)
        {
            return product.CategoryId;
        }

        /// <summary>
        /// Clearing runs only when the category differs, so setting the same ID again leaves
        /// properties and SKUs intact. Example: three SKUs priced 10, 12 and 15 become one SKU with
        /// no properties and supply price 10, taken from the first SKU. A null or empty SKU list is
        /// not replaced.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, long value)
        {
            if (product.CategoryId != value)
            {
                product.PropertyList = null;
                if (product.SkuPriceList != null && product.SkuPriceList.Count > 0)
                {
                    // The single replacement SKU gets an empty property array, consistent with
                    // SkuPropertyList being set to null below.
                    product.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(new List<ChoiceProductSkuPrice>()
                    {
                        new ChoiceProductSkuPrice(new AliProductSkuProperty[0])
                        {
                            SupplyPrice = product.SkuPriceList[0].SupplyPrice
                        }
                    });
                }
                product.SkuPropertyList = null;
            }
            product.CategoryId = value;
        }

        public override bool IsTop { get { return true; } }

        public override bool IsUnique { get { return true; } }

        #endregion

    }

    internal class ProductCategoryNoClearProperty : SimpleModelBase<long>
    {
        private readonly OnlineShop _currentShop;
        public override string Category { get; set; } = "属性";

        public ProductCategoryNoClearProperty(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        #region IModel Members

        public override string Title
        {
            get { return "类目(不清空系统属性及颜色价格)"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new[] { new AlterProductCategoryProcessor(_currentShop) };
        }

        protected override long GetValue(ChoiceProductInfo product)
        {
            return product.CategoryId;
        }

        /// <summary>
        /// Writes the ID unconditionally; the properties and SKUs that belonged to the old category
        /// stay as they were.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, long value)
        {
            product.CategoryId = value;
        }

        public override bool IsTop { get { return true; } }

        public override bool IsUnique { get { return true; } }

        #endregion

    }
}
