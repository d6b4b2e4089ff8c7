/*
 * Applies a numeric processor, built for two decimals, to the package length of every SKU. Only
 * the edited property differs from the other ProSkuInfo models.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 包裹长度
    /// </summary>
    internal class LengthModel : ModelBase<ProSkuInfo, double>
    {
        public override string Category { get; set; } = "基本信息";
        public override string Title
        {
            get
            {
                return "包裹长度";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        protected override ProSkuInfo Process(ProSkuInfo value, IProcessor processor, object argument)
        {
            // Skipping a null or empty list leaves ProductSkuInfos as it was when SetValue assigns
            // it back.
            if (value.VariationList != null && value.VariationList.Count > 0)
            {
                foreach (var item in value.VariationList)
                {
                    // Each SKU's current length goes in and the processor's result replaces it.
                    // The SKU objects are shared with the product, so this edits the product in
                    // place.
                    item.PackageLength = processor.Process(item.PackageLength, argument);
                }
            }

            return value;
        }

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
