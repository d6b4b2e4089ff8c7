/*
 * Text batch-edit model that reads and writes a product's KeywordsSeo field, using the single-line
 * text processors chosen by TextModelBase.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class KeywordsSeoModel : TextModelBase
    {
        public override string Title
        {
            get { return "Seo页面关键词"; }
        }

        protected override string GetValue(ShopyyProduct product)
        {
            return product.KeywordsSeo;
        }

        protected override void SetValue(ref ShopyyProduct product, string value)
        {
            product.KeywordsSeo = value;
        }
    }
}
