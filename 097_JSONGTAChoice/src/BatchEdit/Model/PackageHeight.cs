/*
 * Batch-edits each SKU's package height using the shared numeric processors at zero decimals. The
 * SKU list is wrapped in Info for the edit and stored back on the product afterwards.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 产品包装高度
    /// </summary>
    class PackageHeight : ModelBase<Info, long>
    {
        public override string Title => "产品包装高度";

        public override string Category { get; set; } = "基本信息";

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            if (argument != null && value.SkuPriceList != null && value.SkuPriceList.Count > 0)
            {
                foreach (var skuPrice in value.SkuPriceList)
                {
                    // The processor result is cast to int, which drops any fraction, e.g. 12.9
                    // becomes 12. A null argument or an empty SKU list skips this loop and leaves
                    // the heights as they were.
                    skuPrice.PackageHeight = (int)processor.Process(skuPrice.PackageHeight, argument);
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
