/*
 * Lets two video processors edit a product as a whole: GetValue wraps the product in
 * ProductVideoInfo and SetValue puts Info back through ref, so the caller's product variable can
 * be replaced, not just changed.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class VideoModel : SimpleModelBase<ProductVideoInfo>
    {
        private OnlineShop _currentShop; //当前店铺
        private LazadaProductSimply[] _products;
        public VideoModel(OnlineShop currentShop, LazadaProductSimply[] products)
        {
            this._currentShop = currentShop;
            this._products = products;
        }

        public override string Title
        {
            get { return "产品视频"; }
        }

        private IProcessor[] processors;

        protected override IProcessor[] GenProcessors()
        {
            if (this.processors == null)
            {
                // Built once per instance with the shop and product list from the constructor;
                // index 0 is FindAndReplaceVideoTextProcessor and index 1
                // ReplaceAllTextVideoProcessor.
                this.processors = new IProcessor[]{
                new FindAndReplaceVideoTextProcessor(_currentShop,_products),
                new ReplaceAllTextVideoProcessor(_currentShop),
                };
            }
            return this.processors;
        }



        protected override ProductVideoInfo GetValue(LazadaProduct product)
        {
            return new ProductVideoInfo(product);
        }

        protected override void SetValue(ref LazadaProduct product, ProductVideoInfo value)
        {
            product = value.Info;
        }

    }

    class ProductVideoInfo
    {
        /// <summary>
        /// Settable, so whatever product Info holds after processing is what SetValue assigns.
        /// </summary>
        public LazadaProduct Info { get; set; }
        public ProductVideoInfo(LazadaProduct info)
        {
            this.Info = info;
        }
    }
}
