using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.Lazada.Entity;
using System;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    internal class FindAndReplaceVideoTextProcessor : ProcessorBase<ProductVideoInfo, FindProductVideo>
    {
        private readonly OnlineShop _currentShop;
        private readonly LazadaProductSimply[] _products;

        /// <summary>
        /// Products may be null; only the shop is checked.
        /// </summary>
        public FindAndReplaceVideoTextProcessor(OnlineShop currentShop, LazadaProductSimply[] products)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this._currentShop = currentShop;
            this._products = products;
        }

        public override string Title
        {
            get { return "查找替换"; }
        }

        public override string DataTemplateKey
        {
            get { return "FindAndReplaceVideoTextProcessor"; }
        }

        /// <summary>
        /// Rebuilds the argument for the current shop and product list while keeping the link and
        /// thumbnail already entered.
        /// </summary>
        public override void ResetArgument()
        {
            var newArgument = new FindProductVideo(_currentShop, _products);
            newArgument.VideoUrl = Argument.VideoUrl;
            newArgument.ThumbnailUrl = Argument.ThumbnailUrl;
            Argument = newArgument;
        }

        protected override FindProductVideo GetArgumentDefault()
        {
            return new FindProductVideo(_currentShop, _products);
        }

        /// <summary>
        /// Only products whose current video link is not blank and equals the link picked in ItemType
        /// are changed, so this step never adds a video to a product that has none. Link and
        /// thumbnail are replaced together.
        /// </summary>
        protected override ProductVideoInfo Process(ProductVideoInfo value, FindProductVideo argument)
        {
            if (argument != null && !string.IsNullOrWhiteSpace(value.Info.VideoUrl) && value.Info.VideoUrl == argument.ItemType)
            {
                value.Info.VideoUrl = argument.VideoUrl;
                value.Info.ThumbnailUrl = argument.ThumbnailUrl;
            }
            return value;
        }
    }
}
