/*
 * Batch-edits the item code of every SKU on a product with the shared single-value text rules.
 * GetValue wraps the product's SKU collection in an Info, Process rewrites each SKU's SkuCode
 * through the chosen processor, and SetValue assigns that same collection back to the product.
 * Info keeps the collection reference it was given, so Process changes the SKU objects held in it.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System;
using System.Collections.ObjectModel;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// Sku商品编码
    /// </summary>
    class SkuCode : ModelBase<SkuCode.Info, string>
    {
        public SkuCode() { }
        /// <summary>
        /// 类目
        /// </summary>
        public override string Category { get; set; } = ("价格与库存");
        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get { return "商品编码"; }
        }
        /// <summary>
        /// 一些规则
        /// </summary>
        /// <returns></returns>

        protected override IProcessor[] GenProcessors()
        {
            // Reuses the rule set held by TextModelBase instead of creating new processor
            // instances here.
            return TextModelBase.ProcessorsForSingle;
        }
        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="value">源值</param>
        /// <param name="processor">处理方法</param>
        /// <param name="argument">一些参数</param>
        /// <returns></returns>
        protected override Info Process(Info value, IProcessor processor, Object argument)
        {
            // With no SKU collection the value is returned unchanged.
            if (value.SkuPriceList != null)
            {
                foreach (var item in value.SkuPriceList)
                {
                    // The collection is read-only but its items are not, so codes change on the
                    // existing SKU objects rather than by replacing entries.
                    item.SkuCode = processor.Process(item.SkuCode, argument);
                }
            }
            return value;
        }
        /// <summary>
        /// 从产品中读取属性到Info
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        protected override Info GetValue(AriseProduct product)
        {
            return new Info(product.ProductSkuInfos);
        }
        /// <summary>
        /// 将值设置到产品的属性中去
        /// </summary>
        /// <param name="product"></param>
        /// <param name="value"></param>
        protected override void SetValue(ref AriseProduct product, Info value)
        {
            product.ProductSkuInfos = value.SkuPriceList;
        }
        /// <summary>
        /// 商品编码信息
        /// </summary>
        public class Info
        {
            //属性只读集合
            public ReadOnlyCollection<AriseProductSkuInfo> SkuPriceList { get; set; }
            /// <summary>
            /// 初始化
            /// </summary>
            public Info(ReadOnlyCollection<AriseProductSkuInfo> skuPriceList)
            {
                // Stores the reference as given; null is allowed and Process skips it.
                SkuPriceList = skuPriceList;
            }
        }
    }
}
