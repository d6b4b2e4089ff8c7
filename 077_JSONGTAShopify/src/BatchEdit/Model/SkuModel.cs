/*
 * Exposes the SKUs of all of a product's variants as one batch-editable text field. GetValue wraps
 * the variant collection in an Info. Process applies the chosen text processor to each variant's
 * Sku in place. SetValue puts the same collection back on the product.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal class SkuModel : ModelBase<SkuModel.Info, string>
    {
        public override string Title { get { return "价格与规格:SKU"; } }

        protected override IProcessor[] GenProcessors()
        {
            return TextModelBase.ProcessorsForSingle;
        }

        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            // A null or empty variant collection is returned untouched.
            if (value.Variants != null && value.Variants.Count > 0)
            {
                foreach (var item in value.Variants)
                {
                    item.Sku = processor.Process(item.Sku, argument);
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
