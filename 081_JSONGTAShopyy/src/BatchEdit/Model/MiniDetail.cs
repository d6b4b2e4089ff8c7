/*
 * Text batch-edit model that reads and writes a product's MiniDetail field, using the single-line
 * text processors chosen by TextModelBase.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class MiniDetail : TextModelBase
    {
        public override string Title
        {
            get { return "简短描述"; }
        }

        protected override string GetValue(ShopyyProduct product)
        {
            return product.MiniDetail;
        }


        protected override void SetValue(ref ShopyyProduct product, string value)
        {
            product.MiniDetail = value;
        }
    }
}
