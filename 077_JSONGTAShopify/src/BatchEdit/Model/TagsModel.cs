/*
 * Applies the inherited text processors to a product's Tags as one string, reading it in GetValue
 * and writing the processed result back in SetValue.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 商品标签
    /// </summary>
    class TagsModel : TextModelBase
    {
        public override string Title
        {
            get
            {
                return "商品标签";
            }
        }

        protected override string GetValue(ShopifyProduct product)
        {
            return product.Tags;
        }

        protected override void SetValue(ref ShopifyProduct product, string value)
        {
            product.Tags = value;
        }
    }
}
