/*
 * Replaces the video of each product with the one described by a ProductVideo argument. Process
 * copies the video URL, thumbnail URL and upload id into the input's Info and returns the same
 * object. The default argument is an empty ProductVideo for the shop. ResetArgument swaps in a
 * fresh ProductVideo holding copies of the current three values.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BatchEdit.Model;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    class ReplaceAllTextVideoProcessor : ProcessorBase<ProductVideoInfo, ProductVideo>
    {
        /// <summary>
        /// 当前店铺配置
        /// </summary>
        private readonly OnlineShop _currentShop;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺配置</param>
        public ReplaceAllTextVideoProcessor(OnlineShop currentShop)
        {
            // A null shop is rejected here, since every ProductVideo built from it would also need
            // it.
            if (currentShop == null) { throw new ArgumentNullException("currentShop"); }
            this._currentShop = currentShop;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get { return "全部替换"; }
        }

        /// <summary>
        /// 编辑框的DataTemplateKey
        /// </summary>
        public override string DataTemplateKey
        {
            get
            {
                return "ReplaceAllTextVideoProcessor";
            }
        }

        /// <summary>
        /// 返回默认参数
        /// </summary>
        /// <returns>默认参数</returns>
        protected override ProductVideo GetArgumentDefault()
        {
            return new ProductVideo(_currentShop);
        }

        /// <summary>
        /// 执行替换
        /// </summary>
        /// <param name="value">输入</param>
        /// <param name="argument">参数</param>
        /// <returns>返回</returns>
        protected override ProductVideoInfo Process(ProductVideoInfo value, ProductVideo argument)
        {
            // A null argument returns the input untouched. Otherwise the input's Info is changed
            // in place, not copied.
            if(argument!=null)
            {
                value.Info.VideoUrl = argument.VideoUrl;
                value.Info.ThumbnailUrl = argument.ThumbnailUrl;
                // All three fields are copied as they are, including null or empty values.
                value.Info.VideoUploadId = argument.VideoUploadId;
            }
            return value;
        }

        public override void ResetArgument()
        {
            // A new object replaces the current argument reference while keeping its values. A
            // null thumbnail is simply skipped by the ProductVideo setter.
            ProductVideo producturl = new ProductVideo(_currentShop);
            producturl.VideoUrl = this.Argument.VideoUrl;
            producturl.ThumbnailUrl = this.Argument.ThumbnailUrl;
            producturl.VideoUploadId = this.Argument.VideoUploadId;
            this.Argument = producturl;
        }
    }
}
