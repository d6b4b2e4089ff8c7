/*
 * Batch-edits the sellable quantity in each SKU's warehouse stock entries. The product's SKU list
 * is shared through Info between GetValue, Process and SetValue.
 */
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    internal class ProductSkuStock : ModelBase<Info, long>
    {
        public override string Category { get; set; } = "价格与库存";
        public override string Title
        {
            get { return "库存"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        /// <summary>
        /// A null argument returns the value untouched. SKUs whose SkuWarehouseStocks fail
        /// IsEmptyAndGreaterThanZero are skipped. For the rest, every warehouse entry's
        /// SellableQuantity goes through the processor and is cast to int, changing the stock
        /// objects in place.
        /// </summary>
        protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (argument == null) return value;
            if (value.SkuPriceList != null && value.SkuPriceList.Count > 0)
            {
                foreach (var d in value.SkuPriceList)
                {
                    if (d.SkuWarehouseStocks.IsEmptyAndGreaterThanZero())
                        foreach (var c in d.SkuWarehouseStocks)
                        {
                            c.SellableQuantity = (int)processor.Process(c.SellableQuantity, argument);
                        }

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
