/*
 * Exposes the product's Model string as a single-line text field; it inherits TextModelBase's
 * shared single-line processor list and reads and writes Model directly.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class ModelModel : TextModelBase
    {
        public override string Title
        {
            get { return "型号"; }
        }

        protected override string GetValue(LazadaProduct product)
        {
            return product.Model;
        }

        protected override void SetValue(ref LazadaProduct product, string value)
        {
            product.Model = value;
        }
    }
}
