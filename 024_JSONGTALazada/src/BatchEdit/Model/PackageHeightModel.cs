/*
 * Exposes PackageHeight as a numeric field; it builds the number processors with 0 decimals
 * through NumberModelBase's factory instead of inheriting that class, so it gets fresh instances
 * that ModelBase then caches.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public class PackageHeightModel : SimpleModelBase<double>
    {
        public override string Title
        {
            get { return "包裹高度(Cm)"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        protected override double GetValue(LazadaProduct product)
        {
            return product.PackageHeight;
        }

        protected override void SetValue(ref LazadaProduct product, double value)
        {
            product.PackageHeight = value;
        }
    }
}
