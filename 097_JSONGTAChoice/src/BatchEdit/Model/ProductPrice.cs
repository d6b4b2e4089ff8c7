/*
 * Batch-edits the supply price of every SKU, using number processors created with 2 where the size
 * and stock models pass 0. GetValue and SetValue share the product's SKU list through Info.
 */
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    internal class ProductPrice : ModelBase<Info, double>
    {
        public override string Category { get; set; } = "价格与库存";

        public override string Title
        {
            get { return "供货价"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        /// <summary>
        /// Skipped when the argument is null or the list is empty. Unlike the size and stock
        /// models, the processor result is assigned directly, with no int cast.
        /// </summary>
        protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (argument != null && value.SkuPriceList != null && value.SkuPriceList.Count > 0)
            {
                foreach (var d in value.SkuPriceList)
                {
                    d.SupplyPrice = processor.Process(d.SupplyPrice, argument);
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
