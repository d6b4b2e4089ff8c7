/*
 * Exposes PackageWeight as a numeric field; its processors come from NumberModelBase's factory
 * with 0 decimals, without inheriting that class, and ModelBase caches the new array after the
 * first access.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public class PackageWeightModel : SimpleModelBase<double>
    {
        public override string Title
        {
            get { return "包裹重量(Kg)"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        protected override double GetValue(LazadaProduct product)
        {
            return product.PackageWeight;
        }

        protected override void SetValue(ref LazadaProduct product, double value)
        {
            product.PackageWeight = value;
        }
    }
}
