/*
 * Edits the stock Quantity of every SKU of a product with the numeric processors from
 * NumberModelBase.CreateNumberProecssors(2).
 */
using JSON.GTA.Lazada.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class QuantityModel : ModelBase<QuantityModel.Info, int>
    {
        public override string Title
        {
            get {return  "价格 - 库存";}
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }
         /// <summary>
         /// Each SKU's Quantity goes through the chosen processor with the argument, and the result
         /// is cast to int before being stored on the SKU object in place. SetValue then puts the
         /// same collection back. Null or empty lists are skipped.
         /// </summary>
         protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (value.SkuPrices != null && value.SkuPrices.Count >0)
           { foreach (var item in value.SkuPrices)
            {
                item.Quantity = (int)processor.Process(item.Quantity, argument);
            }
            }
            return value;
        }
        protected override Info GetValue(LazadaProduct product)
        {
            return new Info(product.SkuPrices);
        }
        protected override void SetValue(ref LazadaProduct product, Info value)
        {
            product.SkuPrices = value.SkuPrices;
        }

        public class Info
        {
            public ReadOnlyCollection<LazadaSkuPrice> SkuPrices { get; private set; }

            public Info(ReadOnlyCollection<LazadaSkuPrice> skuPrices)
            {
                SkuPrices = skuPrices;
            }
        }
    }
}
