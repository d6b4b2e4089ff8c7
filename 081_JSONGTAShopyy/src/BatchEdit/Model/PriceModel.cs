/*
 * Price batch-edit model. It wraps the product price and its SKU list in an Info object and runs
 * the chosen numeric processor, with two decimals, over the main price and over each SKU price. It
 * then writes both back to the product.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.BatchEditBase;
using System.Collections.ObjectModel;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class PriceModel:ModelBase<PriceModel.Info,double>
    {
        public override string Title
        {
            get 
            {
                return "价格";
            }
        }


        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        /// <summary>
        /// tmpInfo and value are the same object, so the returned value already holds the new
        /// ProductPrice. Each SKU is changed in place. For example, a processor that adds 5 with
        /// argument 5 turns price 10 into 15, and a SKU price of 12 into 17.
        /// </summary>
        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            Info tmpInfo = value;
            tmpInfo.ProductPrice = processor.Process(value.ProductPrice, argument);
            // A null or empty SKU list leaves only the main price processed.
            if (value.SkuPropertys != null && value.SkuPropertys.Count > 0)
            {
                foreach (var v in value.SkuPropertys)
                {
                    v.SkuPrice = processor.Process(v.SkuPrice, argument);
                }
            }
            return value;
        }

        protected override Info GetValue(ShopyyProduct product)
        {
            // The SKU collection is passed by reference, not copied, so Process edits the
            // product's own SKU objects.
            return new Info(product.Price, product.SkuPropertys);
        }

        protected override void SetValue(ref ShopyyProduct product, Info value)
        {
            product.Price = value.ProductPrice;
            // Assigning the same collection back keeps the SKU edits, which were already made on
            // those objects.
            product.SkuPropertys = value.SkuPropertys;
        }

        /// <summary>
        /// Carries the main price and the SKU list through a single Process call. Only the price
        /// can be changed from outside.
        /// </summary>
        public class Info
        {
            public double ProductPrice { set; get; }

            public ReadOnlyCollection<ShopyySkuProperty> SkuPropertys
            {
                get;
                private set;
            }

            public Info(double productPrice, ReadOnlyCollection<ShopyySkuProperty> skuPropertys)
            {
                ProductPrice = productPrice;
                SkuPropertys = skuPropertys;
            }
        }

    }
}
