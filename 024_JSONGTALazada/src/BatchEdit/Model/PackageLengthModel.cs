/*
 * Exposes PackageLength as a numeric field, taking the number processors with 0 decimals from
 * NumberModelBase's static factory rather than inheriting it; ModelBase caches the fresh array on
 * first use.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public class PackageLengthModel : SimpleModelBase<double>
    {
        public override string Title
        {
            get { return "包裹长度(Cm)"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        protected override double GetValue(LazadaProduct product)
        {
            return product.PackageLength;
        }

        protected override void SetValue(ref LazadaProduct product, double value)
        {
            product.PackageLength = value;
        }
    }
}
