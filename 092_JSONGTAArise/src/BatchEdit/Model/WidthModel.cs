/*
 * Batch-edits package width on every SKU of a product with the numeric rules: the SKU collection
 * is wrapped in a ProSkuInfo, each PackageWidth goes through the chosen processor, and the
 * collection is written back.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    class WidthModel : ModelBase<ProSkuInfo, double>
    {
        public override string Category { get; set; } = ("基本信息");
        public override string Title
        {
            get { return "包裹宽度"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        protected override ProSkuInfo Process(ProSkuInfo value, IProcessor processor, Object argument)
        {
            if (value.VariationList != null && value.VariationList.Count > 0)
            {
                foreach (var item in value.VariationList)
                {
                    // The double result is stored as-is; a null or empty SKU list skips this loop
                    // and returns the value unchanged.
                    item.PackageWidth = processor.Process(item.PackageWidth, argument);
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
