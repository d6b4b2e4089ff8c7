/*
 * Applies the inherited text processors to a product's Vendor, reading the vendor string in
 * GetValue and writing the processed string back to the same property in SetValue.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 产品供应商
    /// </summary>
    class VendorModel : TextModelBase
    {
        public override string Title
        {
            get
            {
                return "产品供应商";
            }
        }

        protected override string GetValue(ShopifyProduct product)
        {
            return product.Vendor;
        }

        protected override void SetValue(ref ShopifyProduct product, string value)
        {
            product.Vendor = value;
        }
    }
}
