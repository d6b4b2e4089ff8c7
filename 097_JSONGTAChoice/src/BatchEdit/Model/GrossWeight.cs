/*
 * Batch-edits the package weight of each SKU using the shared numeric processors built with three
 * decimals. GetValue wraps the SKU list in an Info, Process rewrites each SKU's weight, and
 * SetValue puts the list back on the product.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    internal class GrossWeight : ModelBase<Info, double>
    {
        public override string Title
        {
            get { return "重量"; }
        }

        public override string Category { get; set; } = "基本信息";

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(3);
        }

        /// <summary>
        /// Returns value unchanged when argument is null or the SKU list is null or empty;
        /// otherwise each SKU's PackagWeight is replaced in place by the processor's result for the
        /// same argument.
        /// </summary>
        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            if (argument != null && value.SkuPriceList != null && value.SkuPriceList.Count > 0)
            {
                foreach (var skuPrice in value.SkuPriceList)
                {
                    skuPrice.PackagWeight = processor.Process(skuPrice.PackagWeight, argument);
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
