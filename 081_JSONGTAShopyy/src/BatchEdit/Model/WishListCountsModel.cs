/*
 * Batch-edit model for a product's wish-list count. It reads WishListCounts as a double, uses the
 * number processors with zero decimals, and stores the result as an int.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    public class WishListCountsModel : SimpleModelBase<double>
    {
        public override string Title
        {
            get { return "产品收藏数量"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(0);
        }

        protected override double GetValue(ShopyyProduct product)
        {
            return product.WishListCounts;
        }

        protected override void SetValue(ref ShopyyProduct product, double value)
        {
            // The value goes through its text form into int.Parse, so it must print as a whole
            // number: 7.0 prints as "7" and stores 7.
            product.WishListCounts = int.Parse(value.ToString());
        }
    }
}
