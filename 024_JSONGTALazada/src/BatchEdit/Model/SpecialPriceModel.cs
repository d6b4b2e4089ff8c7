/*
 * Edits the promotional SpecialPrice of every SKU with the numeric processors from
 * NumberModelBase.CreateNumberProecssors(2), working on the product's SKU objects in place.
 */
using JSON.GTA.Lazada.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class SpecialPriceModel : ModelBase<SpecialPriceModel.Info, double>
    {
        public override string Title
        {
            get {return  "价格 - 促销价";}
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }
        /// <summary>
        /// Each SKU's SpecialPrice is replaced by the processor's result for that SKU's value and
        /// the user's argument. A null or empty SKU list passes through unchanged. SetValue then
        /// reattaches the same, already changed collection.
        /// </summary>
        protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (value.SkuPrices != null && value.SkuPrices.Count>0)
           { foreach (var item in value.SkuPrices)
            {
                item.SpecialPrice = processor.Process(item.SpecialPrice, argument);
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
