/*
 * Batch-edit model for a product's buy count. It reads BuyCounts as a double, offers the shared
 * number processors with zero decimals, and writes the result back as an int.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    public class BuyCountsModel : SimpleModelBase<double>
    {
        public override string Title
        {
            get { return "产品销量"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        protected override double GetValue(ShopyyProduct product)
        {
            return product.BuyCounts;
        }

        protected override void SetValue(ref ShopyyProduct product, double value)
        {
            // The double goes through its text form into int.Parse, so it must print as a whole
            // number: 12.0 prints as "12" and stores 12.
            product.BuyCounts = int.Parse(value.ToString());
        }
    }
}
