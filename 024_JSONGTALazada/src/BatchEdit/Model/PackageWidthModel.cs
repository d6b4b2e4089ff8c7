/*
 * Exposes PackageWidth as a numeric field, building the number processors with 0 decimals through
 * NumberModelBase's static factory instead of inheriting it, with the array cached by ModelBase.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public class PackageWidthModel : SimpleModelBase<double>
    {
        public override string Title
        {
            get { return "包裹宽度(Cm)"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        protected override double GetValue(LazadaProduct product)
        {
            return product.PackageWidth;
        }

        protected override void SetValue(ref LazadaProduct product, double value)
        {
            product.PackageWidth = value;
        }
    }
}
