/*
 * Edits the product's Brand string through a single ProductBrandProcessor. GetValue reads Brand,
 * the processor transforms it, and SetValue stores the result back exactly as returned, including
 * null.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit.Processor;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public class ProductBrand : SimpleModelBase<string>
    {
        public override string Title
        {
            get { return "品牌"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]{new Processor.ProductBrandProcessor()};
        }

        protected override string GetValue(LazadaProduct product)
        {
            return product.Brand;
        }

        protected override void SetValue(ref LazadaProduct product, string value)
        {
            product.Brand = value;
        }
    }
}
