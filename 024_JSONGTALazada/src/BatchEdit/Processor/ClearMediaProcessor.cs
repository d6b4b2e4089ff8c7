/*
 * A batch-edit step that wipes a product's video by setting its link and thumbnail to empty
 * strings. It takes no argument, shows the empty data template and rejects a null shop.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.Lazada.Entity;
using System;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    internal class ClearMediaProcessor : ProcessorBase<ProductVideoInfo, string>
    {
        private readonly OnlineShop _currentShop;

        public ClearMediaProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this._currentShop = currentShop;
        }


        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }

        public override string Title
        {
            get { return "清空视频"; }
        }

        protected override string GetArgumentDefault()
        {
            return "";
        }

        /// <summary>
        /// The argument is ignored, so every call gives the same result, and both fields become
        /// empty rather than null.
        /// </summary>
        protected override ProductVideoInfo Process(ProductVideoInfo value, string argument)
        {
            value.Info.VideoUrl = string.Empty;
            value.Info.ThumbnailUrl = string.Empty;
            return value;
        }
    }
}
