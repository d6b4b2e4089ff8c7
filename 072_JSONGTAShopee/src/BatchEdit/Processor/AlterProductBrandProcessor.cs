/*
 * Applies a batch edit that sets one chosen brand on products of a selected category. The
 * processor keeps the shop given at construction to build each ProductBrandArgument, and Process
 * copies that argument's SelectBrand onto each matching BrandsInfo item.
 */
using System;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BatchEdit.Model;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// 批改修改产品品牌
    /// </summary>
    internal class AlterProductBrandProcessor : ProcessorBase<BrandsInfo, ProductBrandArgument>
    {
        /// <summary>
        /// 当前的店铺
        /// </summary>
        readonly OnlineShop _currentShop;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        public AlterProductBrandProcessor(OnlineShop currentShop)
        {
            // The shop is needed later to build every argument, so a missing shop is rejected at
            // construction.
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this._currentShop = currentShop;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get
            {
                return "修改产品品牌";
            }
        }

        /// <summary>
        /// XAML模板资源键
        /// </summary>
        public override string DataTemplateKey
        {
            get
            {
                return "AlterProductBrandProcessor";
            }
        }

        /// <summary>
        /// 获取默认参数实例
        /// </summary>
        /// <returns>默认参数实例</returns>
        protected override ProductBrandArgument GetArgumentDefault()
        {
            return new ProductBrandArgument(this._currentShop);
        }

        /// <summary>
        /// 处理方法
        /// </summary>
        /// <param name="value">用于批改的对象</param>
        /// <param name="argument">参数实例</param>
        /// <returns>已处理的对象</returns>
        protected override BrandsInfo Process(BrandsInfo value, ProductBrandArgument argument)
        {
            // Products outside the selected category, or all of them when argument is null, are
            // returned unchanged; matching products take SelectBrand as it is, even when it is
            // null.
            if (argument != null && value.CategoryId == argument.SelectedCategoryId)
            {
                value.BrandInfo = argument.SelectBrand;
            }

            return value;
        }

        /// <summary>
        /// 重置参数
        /// </summary>
        public override void ResetArgument()
        {
            // Only the category id is carried into the fresh argument, so the chosen brand is not
            // kept after a reset.
            var newArgument = new ProductBrandArgument(this._currentShop)
            {
                SelectedCategoryId = this.Argument.SelectedCategoryId
            };
            this.Argument = newArgument;
        }
    }
}
