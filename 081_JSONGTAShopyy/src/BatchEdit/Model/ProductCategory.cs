/*
 * Category batch-edit model. It holds the current shop and offers a single processor built from
 * that shop to change a product's CategoryId. It marks itself unique and top-level, while
 * ModelBase returns false for both flags.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BatchEdit.Processor;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class ProductCategory: SimpleModelBase<long>
    {
        private readonly OnlineShop _currentShop;

        /// <summary>
        /// The shop is kept so that GenProcessors can pass it to the category processor when the
        /// processor list is first read.
        /// </summary>
        public ProductCategory(OnlineShop currentShop)
        {
            this._currentShop = currentShop;
        }

        public override string Title
        {
            get { return "产品类目"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            // Only one processor is offered, so index 0 is the only valid selection.
            return new IProcessor[]
                       {
                            new AlterProductCategoryProcessor(_currentShop)
                       };
        }

        protected override long GetValue(ShopyyProduct product)
        {
            return product.CategoryId;
        }

        protected override void SetValue(ref ShopyyProduct product, long value)
        {
            product.CategoryId = value;
        }

        /// <summary>
        /// Overrides the base default of false. The ModelBase summary describes this flag as
        /// marking a model that sets top-level data.
        /// </summary>
        public override bool IsTop
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Overrides the base default of false, so this model reports itself as unique.
        /// </summary>
        public override bool IsUnique
        {
            get { return true; }
        }
    }
}
