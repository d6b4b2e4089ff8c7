/*
 * Batch-edits a product's SKU properties through five processors: add, remove, delete, custom and
 * image variants. GetValue bundles the category, the SKU price and SKU property lists, and the
 * first SKU's code and supply price into a SkuPropertyInfo. SetValue writes back only the two
 * lists.
 */
using System.Collections.ObjectModel;
using JSON.GTA.Ali.API;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 规格属性
    /// </summary>
    internal class SkuProperty : SimpleModelBase<SkuPropertyInfo>
    {
        private readonly OnlineShop _currentShop;
        public override string Category { get; set; } = "属性";

        /// <summary>
        /// A null shop is rejected because four of the five processors are built from it.
        /// </summary>
        public SkuProperty(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new System.ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "规格属性"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[] { new SkuPropertyProcessor(_currentShop, "Add"),new SkuPropertyProcessor(_currentShop, "Remove"), new SkupropertyDeleteProcessor(), new SkupropertyCustomProcessor(_currentShop), new SkupropertyImageProcessor(_currentShop) };
        }

        /// <summary>
        /// Reads SkuPriceList[0], so the product needs at least one SKU; a null or empty list makes
        /// this throw before any processor runs.
        /// </summary>
        protected override SkuPropertyInfo GetValue(ChoiceProductInfo product)
        {
            return  new SkuPropertyInfo(product.CategoryId, product.SkuPriceList, product.SkuPropertyList,product.SkuPriceList[0].SkuCode,product.SkuPriceList[0].SupplyPrice);
        }

        /// <summary>
        /// ProductPrice and SkuCode in the info are not written back; only changes to the two lists
        /// reach the product.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, SkuPropertyInfo value)
        {
            product.SkuPriceList = value.SkuPriceList;
            product.SkuPropertyList = value.SkuPropertyList;
        }
    }

    /// <summary>
    /// Carries the category, plus the first SKU's code and price, as context next to the two
    /// editable lists.
    /// </summary>
    internal class SkuPropertyInfo
    {
        public long CategoryId { get; private set; }
        public ReadOnlyCollection<ChoiceProductSkuPrice> SkuPriceList { get; set; }
        public ReadOnlyCollection<AliProductSkuProperty> SkuPropertyList { get; set; }

        /// <summary>
        /// SkuProperty.GetValue passes the first SKU's code and supply price as skuCode and
        /// productPrice.
        /// </summary>
        public SkuPropertyInfo(long categoryId, ReadOnlyCollection<ChoiceProductSkuPrice> skuPriceList, ReadOnlyCollection<AliProductSkuProperty> skuPropertyList,string skuCode,double productPrice)
        {
            this.CategoryId = categoryId;
            SkuPropertyList = skuPropertyList;
            SkuPriceList = skuPriceList;
            this.ProductPrice = productPrice;
            this.SkuCode = skuCode;
        }

        /// <summary>
        /// 供货价
        /// </summary>
        public double ProductPrice { get; internal set; }

        /// <summary>
        /// 货号
        /// </summary>
        public string SkuCode { get; internal set; }
    }
}
