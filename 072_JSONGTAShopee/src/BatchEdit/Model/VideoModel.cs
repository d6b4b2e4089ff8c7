/*
 * Edits product videos in batch through SimpleModelBase, using a ProductVideoInfo wrapper around
 * the whole ShopeeProduct as the edited value. GetValue wraps a product, and SetValue writes the
 * wrapper's Info back through the ref parameter, so whatever product the wrapper holds replaces
 * the caller's. Both processors share the shop and product array given to the constructor, and the
 * model hides itself for Lazada stores.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BatchEdit.Processor;
using JSON.GTA.Shopee.Entity;
using System;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    class VideoModel : SimpleModelBase<ProductVideoInfo>
    {
        private OnlineShop _currentShop = null;
        private ShopeeProductSimply[] _products = null;
        public VideoModel(OnlineShop currentShop, ShopeeProductSimply[] products)
        {
            // A shop is required because IsShow reads its StoreType without a null check; products
            // may still be null.
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
            _products = products;
        }

        public override string Title
        {
            get { return "产品视频"; }
        }

        public override bool IsShow
        {
            get
            {
                if (_currentShop.StoreType == JSON.GTA.API.Contract.StoreType.Lazada)
                {
                    return false;
                }
                return true;
            }
        }

        private IProcessor[] processors = null;
        protected override IProcessor[] GenProcessors()
        {
            // Built on the first call and cached, so every later call returns the same processor
            // instances.
            if (processors == null)
            {
                processors = new IProcessor[]{
                    new FindAndReplaceVideoTextProcessor(this._currentShop,this._products),
                    new ReplaceAllTextVideoProcessor(this._currentShop)
                };
            }
            return processors;
        }

        protected override ProductVideoInfo GetValue(ShopeeProduct product)
        {
            return new ProductVideoInfo(product);
        }

        protected override void SetValue(ref ShopeeProduct product, ProductVideoInfo value)
        {
            product = value.Info;
        }
    }

    class ProductVideoInfo
    {
        public ShopeeProduct Info
        {
            get;
            set;
        }

        public ProductVideoInfo(ShopeeProduct info)
        {
            Info = info;
        }
    }
}
