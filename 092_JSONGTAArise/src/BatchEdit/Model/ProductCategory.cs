/*
 * Batch-edit model for a product's category id. The CategoryId number is handed to
 * AlterProductCategoryProcessor, built with the current shop, and the result is stored back as the
 * new CategoryId.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 产品类目。
    /// </summary>
    class ProductCategory : SimpleModelBase<long>
    {
        public override string Category { get; set; } = "属性";
        readonly JSON.GTA.Entity.OnlineShop _currentShop;
        /// <summary>
        /// The shop is kept for the processor, which is built when Processors is first read.
        /// </summary>
        public ProductCategory(JSON.GTA.Entity.OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "产品类目"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] 
            {
                new AlterProductCategoryProcessor(_currentShop),
            };
        }

        protected override long GetValue(AriseProduct product)
        {
            return product.CategoryId;
        }

        protected override void SetValue(ref AriseProduct product, long value)
        {
            product.CategoryId = value;
        }

        /// <summary>
        /// Both IsTop and IsUnique return true here, unlike the false defaults in ModelBase.
        /// </summary>
        public override bool IsTop
        {
            get
            {
                return true;
            }
        }

        public override bool IsUnique
        {
            get
            {
                return true;
            }
        }
    }
}
