using JSON.GTA.BatchEditBase;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Model
#else
namespace GTA.Collect.BatchEdit.Model
#endif
{
    class IsBookable : BooleanComboModelBase
    {
        public override string Title
        {
            get { return "缺货预定：缺货时是否允许客户下单"; }
        }

        protected override void setValue(ref Entity.ShopyyProduct product, bool value)
        {
            product.IsBookable = value;
        }

        protected override bool getValue(Entity.ShopyyProduct product)
        {
            return product.IsBookable;
        }
    }
}
