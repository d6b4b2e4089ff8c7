/*
 * Batch-edits the package width of every SKU. The SKU list is shared between GetValue, Process and
 * SetValue through Info, so edits land on the product's own SKU objects.
 */
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 包装尺寸
    /// </summary>
    internal class PackageWidth : ModelBase<Info, long>
    {
        public override string Category { get; set; } = "基本信息";

        public override string Title
        {
            get { return "产品包装宽度"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        /// <summary>
        /// Skipped when the argument is null or the SKU list is null or empty. Otherwise each SKU's
        /// PackageWidth is passed through the processor and cast to int, and the same Info is
        /// returned unchanged in identity.
        /// </summary>
        protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (argument != null && value.SkuPriceList != null && value.SkuPriceList.Count > 0)
            {
                foreach (var d in value.SkuPriceList)
                {
                    d.PackageWidth = (int)processor.Process(d.PackageWidth, argument);
                }
            }

            return value;
        }

        protected override Info GetValue(ChoiceProductInfo product)
        {
            return new Info(product.SkuPriceList);
        }

        protected override void SetValue(ref ChoiceProductInfo product, Info value)
        {
            product.SkuPriceList = value.SkuPriceList;
        }
    }
}
