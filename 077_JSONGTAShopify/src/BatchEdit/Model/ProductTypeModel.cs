/*
 * Applies the inherited text processors to a product's ProductType, reading it in GetValue and
 * storing the processed string back in SetValue; its title is the category label.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 商品类型
    /// </summary>
    class ProductTypeModel : TextModelBase
    {
        public override string Title
        {
            get
            {
                return "商品分类";
            }
        }

        protected override string GetValue(ShopifyProduct product)
        {
            return product.ProductType;
        }

        protected override void SetValue(ref ShopifyProduct product, string value)
        {
            product.ProductType = value;
        }
    }
}
