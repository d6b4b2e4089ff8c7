/*
 * Exposes the barcodes of all of a product's variants as one batch-editable text field. GetValue
 * wraps the product's variant collection in an Info. Process runs the chosen text processor over
 * each variant's Barcode, changing the variant objects in place. SetValue then puts the same
 * collection back on the product.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal class BarcodeModel : ModelBase<BarcodeModel.Info, string>
    {
        public override string Title { get { return "价格与规格:条形码"; } }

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
                    item.Barcode = processor.Process(item.Barcode, argument);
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
