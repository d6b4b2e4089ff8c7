/*
 * Batch-edit model for a product's visit count. It reads VisitCounts as a double, uses the number
 * processors with zero decimals, and writes the result back as an int.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    public class VisitCountsModel :SimpleModelBase<double>
    {
        public override string Title
        {
            get { return "产品访问量"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        protected override double GetValue(ShopyyProduct product)
        {
            return product.VisitCounts;
        }

        protected override void SetValue(ref ShopyyProduct product, double value)
        {
            // The value goes through its text form into int.Parse, so it must print as a whole
            // number: 250.0 prints as "250" and stores 250.
            product.VisitCounts = int.Parse(value.ToString());
        }
    }
}
