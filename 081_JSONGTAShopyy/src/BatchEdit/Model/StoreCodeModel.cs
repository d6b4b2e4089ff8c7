/*
 * Text batch-edit model that reads and writes a product's StoreCode field, using the single-line
 * text processors chosen by TextModelBase.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class StoreCodeModel : TextModelBase
    {
        public override string Title
        {
            get { return "商品编号"; }
        }

        protected override string GetValue(ShopyyProduct product)
        {
            return product.StoreCode;
        }

        protected override void SetValue(ref ShopyyProduct product, string value)
        {
            product.StoreCode = value;
        }
    }
}
