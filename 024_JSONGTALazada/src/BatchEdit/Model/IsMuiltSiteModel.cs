/*
 * Edits the unit Price of every SKU of a product with the shared numeric processors from
 * NumberModelBase.CreateNumberProecssors(2).
 */
using JSON.GTA.Lazada.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class IsMuiltSiteModel : ModelBase<IsMuiltSiteModel.Info, double>
    {
        public override string Title
        {
            get {return  "价格 - 单价";}
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }
         /// <summary>
         /// Each SKU's Price is passed through the chosen processor with the user's argument and
         /// replaced by the result, in place on the SKU objects. SetValue then reattaches the same
         /// collection. A null or empty list is left as it is.
         /// </summary>
         protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (value.SkuPrices != null && value.SkuPrices.Count>0)
            {foreach (var item in value.SkuPrices)
            {
                item.Price = processor.Process(item.Price, argument);
            }}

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
