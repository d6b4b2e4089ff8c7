/*
 * Weight batch-edit model. It wraps the product weight and its SKU list in an Info object and
 * applies the chosen numeric processor, with two decimals, to the main weight and to each SKU
 * weight. Both are then written back to the product.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.BatchEditBase;
using System.Collections.ObjectModel;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class WeightModel : ModelBase<WeightModel.Info,double>
    {
        public override string Title
        {
            get 
            {
                return "重量";
            }
        }


        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        /// <summary>
        /// tmpInfo is the same object as value, so the returned value carries the new Weight. Each
        /// SKU's SkuWeight is changed in place. For example, a processor that multiplies by 2 with
        /// argument 2 turns weight 1.5 into 3, and a SKU weight of 0.8 into 1.6.
        /// </summary>
        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            Info tmpInfo = value;
            tmpInfo.Weight = processor.Process(value.Weight, argument);
            // A null or empty SKU list leaves only the main weight processed.
            if (value.SkuPropertys != null && value.SkuPropertys.Count > 0)
            {
                foreach (var v in value.SkuPropertys)
                {
                    v.SkuWeight = processor.Process(v.SkuWeight, argument);
                }
            }
            return value;
        }

        protected override Info GetValue(ShopyyProduct product)
        {
            // The product's own SKU collection goes into Info, so the edits in Process land on
            // those SKU objects.
            return new Info(product.Weight, product.SkuPropertys);
        }

        protected override void SetValue(ref ShopyyProduct product, Info value)
        {
            product.Weight = value.Weight;
            // Assigning the same collection back keeps the in-place SKU edits.
            product.SkuPropertys = value.SkuPropertys;
        }

        /// <summary>
        /// Carries the main weight and the SKU list through a single Process call. Only the weight
        /// can be changed from outside.
        /// </summary>
        public class Info
        {
            public double Weight { set; get; }

            public ReadOnlyCollection<ShopyySkuProperty> SkuPropertys
            {
                get;
                private set;
            }

            public Info(double weight, ReadOnlyCollection<ShopyySkuProperty> skuPropertys)
            {
                Weight = weight;
                SkuPropertys = skuPropertys;
            }
        }

    }
}
