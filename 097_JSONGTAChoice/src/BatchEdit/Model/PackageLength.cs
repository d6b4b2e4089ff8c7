/*
 * Batch-edits the package length of every SKU of a product. GetValue wraps the product's own SKU
 * list in an Info. Process rewrites each SKU's PackageLength through the chosen number processor.
 * SetValue assigns the list back.
 */
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 包装尺寸
    /// </summary>
    internal class PackageLength : ModelBase<Info, long>
    {
        public override string Category { get; set; } = "基本信息";
        public override string Title
        {
            get { return "产品包装长度"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        /// <summary>
        /// Does nothing when the argument is null or there are no SKUs. Otherwise it changes the
        /// SKU objects in place, casting each result to int, and returns the same Info, so the
        /// change reaches the product through the shared list.
        /// </summary>
        protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (argument != null && value.SkuPriceList != null && value.SkuPriceList.Count > 0)
            {
                foreach (var d in value.SkuPriceList)
                {
                    d.PackageLength = (int)processor.Process(d.PackageLength, argument);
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
