/*
 * Applies a numeric processor, built for two decimals, to the daily discount price of every SKU of
 * a product.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 促销价格
    /// </summary>
    internal class DiscountPriceModel : ModelBase<ProSkuInfo, double>
    {
        public override string Title
        {
            get
            {
                return "日常促销价";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        public override string Category { get; set; } = "价格与库存";
        protected override ProSkuInfo Process(ProSkuInfo value, IProcessor processor, object argument)
        {
            if (value.VariationList != null && value.VariationList.Count > 0)
            {
                foreach (var item in value.VariationList)
                {
                    // A SKU without a discount price is fed to the processor as 0, so after any
                    // edit it holds a number rather than null.
                    item.SkuDiscountPrice = processor.Process(item.SkuDiscountPrice ?? 0D, argument);
                }
            }

            return value;
        }

        /// <summary>
        /// The wrapper holds the product's own SKU list, so the edits in Process change those SKU
        /// objects directly, and SetValue writes back the same list.
        /// </summary>
        protected override ProSkuInfo GetValue(AriseProduct product)
        {
            return new ProSkuInfo(product.ProductSkuInfos);
        }

        protected override void SetValue(ref AriseProduct product, ProSkuInfo value)
        {
            product.ProductSkuInfos = value.VariationList;
        }
    }
}
