/*
 * Exposes the product's PackageContent string as a single-line text field, reading and writing it
 * directly and using TextModelBase's shared single-line processors.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class PackageContentModel : TextModelBase
    {
        public override string Title
        {
            get { return "包装清单"; }
        }

        protected override string GetValue(LazadaProduct product)
        {
            return product.PackageContent;
        }

        protected override void SetValue(ref LazadaProduct product, string value)
        {
            product.PackageContent = value;
        }

    }
}
