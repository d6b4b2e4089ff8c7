/*
 * Batch-edits the stock of every SKU on a product with the numeric rules. The product's SKU
 * collection is wrapped in a ProSkuInfo, each SKU's SkuStock is run through the chosen processor,
 * and the same collection is assigned back to the product.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 库存
    /// </summary>
    class StockModel : ModelBase<ProSkuInfo, double>
    {
        public override string Category { get; set; } = ("价格与库存");

        public StockModel() { }

        public override string Title
        {
            get { return "库存"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            // Same numeric rule set as the weight and width models.
            return NumberModelBase.CreateNumberProecssors(2);
        }
        /// <summary>
        /// 对每个SKU的库存应用处理规则
        /// </summary>
        /// <param name="value"></param>
        /// <param name="processor"></param>
        /// <param name="argument"></param>
        /// <returns></returns>
        protected override ProSkuInfo Process(ProSkuInfo value, IProcessor processor, Object argument)
        {
            // A null or empty SKU list returns the value unchanged.
            if (value.VariationList != null && value.VariationList.Count > 0)
            {
                foreach (var item in value.VariationList)
                {
                    // The processor returns a double and the cast to int truncates toward zero, so
                    // a rule yielding 10.7 stores 10.
                    item.SkuStock = (int)processor.Process(item.SkuStock, argument);
                }
            }
            return value;
        }
        /// <summary>
        /// 获取产品中的库存信息
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        protected override ProSkuInfo GetValue(AriseProduct product)
        {
            return new ProSkuInfo(product.ProductSkuInfos);
        }
        /// <summary>
        /// 更改的产品属性及库存属性
        /// </summary>
        /// <param name="product"></param>
        /// <param name="value"></param>
        protected override void SetValue(ref AriseProduct product, ProSkuInfo value)
        {
            product.ProductSkuInfos = value.VariationList;
        }
    }
}
