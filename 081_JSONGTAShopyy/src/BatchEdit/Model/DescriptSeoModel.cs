/*
 * Text batch-edit model that reads and writes a product's DescriptSeo field through the
 * single-line text processors inherited from TextModelBase.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class DescriptSeoModel : TextModelBase
    {
        public override string Title
        {
            get { return "Seo页面描述"; }
        }

        protected override string GetValue(ShopyyProduct product)
        {
            return product.DescriptSeo;
        }

        protected override void SetValue(ref ShopyyProduct product, string value)
        {
            product.DescriptSeo = value;
        }
    }
}
