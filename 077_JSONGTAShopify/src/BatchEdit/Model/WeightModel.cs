/*
 * Exposes every variant's Weight as one numeric batch field. GetValue wraps the product's variant
 * collection in an Info. Process applies the chosen numeric processor to each variant's Weight in
 * place. SetValue assigns the same collection back to the product.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal class WeightModel : ModelBase<WeightModel.Info, int>
    {
        public override string Title => "价格与规格:重量";

        protected override IProcessor[] GenProcessors()
        {
            // Uses the shared numeric processor set, built with 3 as the decimals count.
            return NumberModelBase.CreateNumberProecssors(3);
        }

        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            // A null or empty variant collection is returned untouched.
            if (value.Variants != null && value.Variants.Count > 0)
            {
                foreach (ShopifyVariantInfo item in value.Variants)
                {
                    item.Weight = processor.Process(item.Weight, argument);
                }
            }
            return value;
        }

        protected override Info GetValue(ShopifyProduct product)
        {
            return new Info(product.Variants);
        }

        protected override void SetValue(ref ShopifyProduct product, Info value)
        {
            product.Variants = value.Variants;
        }

        public class Info
        {
            public ReadOnlyCollection<ShopifyVariantInfo> Variants { get; private set; }

            public Info(ReadOnlyCollection<ShopifyVariantInfo> variants)
            {
                Variants = variants;
            }
        }
    }

}
