using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal class RequiresShippingModel : BooleanComboModelBase
    {

        /// <summary>
        /// The title reads as "no shipping needed", so the chosen bool is written inverted to
        /// RequiresShipping.
        /// </summary>
        public override string Title => "价格与规格:不需要运输";




        protected override void setValue(ref ShopifyProduct product, bool value)
        {
            if (product.Variants != null && product.Variants.Count > 0)
            {
                foreach (ShopifyVariantInfo item in product.Variants)
                {
                    item.RequiresShipping = !value;
                }
            }
        }

        /// <summary>
        /// Always starts at false rather than reading it from a variant.
        /// </summary>
        protected override bool getValue(ShopifyProduct product)
        {
            return false;
        }

        
    }
}
