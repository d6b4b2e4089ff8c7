/*
 * Exposes a ShopeeProduct's images as one batch-edit field. The field has two processors, one
 * inserting an image and one reordering the list, and both are built with the shop passed to the
 * constructor.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BatchEdit.Processor;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    /// <summary>
    /// Batch-edit field for the product's main images; its processors work on the whole product.
    /// </summary>
    class ProductImagesModel : SimpleModelBase<ShopeeProduct>
    {
        private readonly OnlineShop _currentShop;

        public ProductImagesModel(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "产品图片"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
            {
                new AddImageProcessor(_currentShop),
                new SettingPositionImagesProcessor(_currentShop),
            };
        }

        /// <summary>
        /// The field's value is the whole product, so either processor can rewrite Images, and
        /// SetValue puts the processed product back in place.
        /// </summary>
        protected override ShopeeProduct GetValue(ShopeeProduct product)
        {
            return product;
        }

        protected override void SetValue(ref ShopeeProduct product, ShopeeProduct value)
        {
            product = value;
        }
    }
}
