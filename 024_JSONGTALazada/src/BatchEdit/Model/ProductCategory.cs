/*
 * Exposes the product's CategoryId as a long field edited by a single processor that receives the
 * current shop.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class ProductCategory : SimpleModelBase<long>
    {
        public ProductCategory(OnlineShop currentShop)
        {
            this._currentShop = currentShop;
        }
        /// <summary>
        /// Kept readonly and handed to the processor when the list is first built.
        /// </summary>
        private readonly OnlineShop _currentShop;

        public override string Title
        {
            get { return "产品类目"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            // Only one processor, so 0 is the sole valid index for this model.
            return new IProcessor[]
            {
                new AlterProductCategoryProcessor(this._currentShop)
            };
        }

        protected override long GetValue(LazadaProduct product)
        {
            return product.CategoryId;
        }

        protected override void SetValue(ref LazadaProduct product, long value)
        {
            product.CategoryId = value;
        }

        /// <summary>
        /// IsTop and IsUnique are true only here among the shown models; the base returns false for
        /// both.
        /// </summary>
        public override bool IsTop
        {
            get { return true; }
        }

        public override bool IsUnique
        {
            get { return true; }
        }
    }
}
