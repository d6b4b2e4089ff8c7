/*
 * Text batch-edit model that reads and writes a product's GroupCode field, using the single-line
 * text processors chosen by TextModelBase.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class GroupCodeModel : TextModelBase
    {
        public override string Title
        {
            get { return "组合编号"; }
        }

        protected override string GetValue(ShopyyProduct product)
        {
            return product.GroupCode;
        }

        protected override void SetValue(ref ShopyyProduct product, string value)
        {
            product.GroupCode = value;
        }

    }
}
