/*
 * Sets every SKU's special price from its original price by running each Price through one numeric
 * processor built with two decimals.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class OriginalPriceToSpecialPriceModel : ModelBase<OriginalPriceToSpecialPriceModel.Info, double>
    {
        public class Info
        {
            public Info(ReadOnlyCollection<LazadaSkuPrice> skuPrices)
            {
                SkuPrices = skuPrices;
            }

            public ReadOnlyCollection<LazadaSkuPrice> SkuPrices { get; private set; }
        }

        public override string Title
        {
            get { return "价格 - 按原价修改促销价"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }



        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            // A null or empty SkuPrices leaves the product untouched; otherwise each SKU item is
            // changed in place, so its SpecialPrice is overwritten while Price is only read.
            if (value.SkuPrices != null && value.SkuPrices.Count > 0)
            {
                foreach (var skuPrice in value.SkuPrices)
                {
                    skuPrice.SpecialPrice = processor.Process(skuPrice.Price, argument);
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
            // Assigns back the same collection GetValue wrapped, so the edit lives in the item
            // objects rather than in a new collection.
            product.SkuPrices = value.SkuPrices;
        }
    }
}
