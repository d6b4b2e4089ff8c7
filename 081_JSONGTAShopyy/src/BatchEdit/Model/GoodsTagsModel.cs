/*
 * Text batch-edit model that reads and writes a product's GoodsTags field, using the single-line
 * text processors chosen by TextModelBase.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class GoodsTagsModel : TextModelBase
    {
        public override string Title
        {
            get { return "商品标签"; }
        }

        protected override string GetValue(ShopyyProduct product)
        {
            return product.GoodsTags;
        }

        protected override void SetValue(ref ShopyyProduct product, string value)
        {
            product.GoodsTags = value;
        }
    }
}
