/*
 * Clears a product's video as one batch-edit step. Process blanks the video URL and the thumbnail
 * URL on the incoming ProductVideoInfo and returns that same object, so the caller's instance is
 * changed in place. The string argument is never read, and its default is empty.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BatchEdit.Model;
using System;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    //清空视频
    internal class ClearMediaProcessor : ProcessorBase<ProductVideoInfo, string>
    {
        private readonly OnlineShop _currentShop;
       
        public ClearMediaProcessor(OnlineShop currentShop)
        {
            // A null shop is rejected at construction rather than on first use.
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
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
            return string.Empty;
        }

        protected override ProductVideoInfo Process(ProductVideoInfo value, string argument)
        {
            value.Info.VideoUrl = string.Empty;
            value.Info.ThumbnailUrl = string.Empty;
            return value;
        }
    }
}
