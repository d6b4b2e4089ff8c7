/*
 * Applies a numeric processor, built for two decimals, to the package height of every SKU of a
 * product. The SKU list is wrapped in ProSkuInfo, edited item by item and assigned back.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 包裹高度
    /// </summary>
    internal class HeightModel : ModelBase<ProSkuInfo, double>
    {
        public override string Category { get; set; } = "基本信息";
        public override string Title
        {
            get
            {
                return "包裹高度";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        protected override ProSkuInfo Process(ProSkuInfo value, IProcessor processor, object argument)
        {
            // A null or empty SKU list is returned unchanged, so the product keeps it as it was.
            if (value.VariationList != null && value.VariationList.Count > 0)
            {
                foreach (var item in value.VariationList)
                {
                    item.PackageHeight = processor.Process(item.PackageHeight, argument);
                }
            }

            return value;
        }

        /// <summary>
        /// The wrapper shares the product's SKU objects, so each assignment in Process lands on the
        /// product itself.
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
