/*
 * Exposes the product's Subject string as a single-line text field, reading and writing Subject
 * directly with TextModelBase's shared single-line processors.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class SubjectModel : TextModelBase
    {
        public override string Title
        {
            get { return "商品名称"; }
        }

        protected override string GetValue(LazadaProduct product)
        {
            return product.Subject;
        }

        protected override void SetValue(ref LazadaProduct product, string value)
        {
            product.Subject = value;
        }
    }
}
