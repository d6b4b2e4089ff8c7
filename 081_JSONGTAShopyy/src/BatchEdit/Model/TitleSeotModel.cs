/*
 * Text batch-edit model that reads and writes a product's TitleSeo field, using the single-line
 * text processors chosen by TextModelBase.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class TitleSeotModel : TextModelBase
    {
        public override string Title
        {
            get { return "Seo页面标题"; }
        }

        protected override string GetValue(ShopyyProduct product)
        {
            return product.TitleSeo;
        }

        protected override void SetValue(ref ShopyyProduct product, string value)
        {
            product.TitleSeo = value;
        }
    }
}
