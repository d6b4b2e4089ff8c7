/*
 * Lets the text batch edit work on a product's Subject: the inherited text processors get Subject
 * through GetValue, and their result is written back to Subject through SetValue.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{   
    /// <summary>
    /// 产品标题
    /// </summary>
    class ProductTitleModel:TextModelBase
    {
        public override string Title
        {
            get
            {
                return "产品标题";
            }
        }

        protected override string GetValue(ShopifyProduct product)
        {
            return product.Subject;
        }

        protected override void SetValue(ref ShopifyProduct product, string value)
        {
            product.Subject = value;
        }
    }
}
