using JSON.GTA.BatchEditBase;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Model
#else
namespace GTA.Collect.BatchEdit.Model
#endif
{
    class IsDiyRemark : BooleanComboModelBase
    {
        public override string Title
        {
            get { return "详细页定制留言：加入购物车前是否允许填写备注"; }
        }

        protected override void setValue(ref Entity.ShopyyProduct product, bool value)
        {
            product.IsDiyRemark = value;
        }

        protected override bool getValue(Entity.ShopyyProduct product)
        {
            return product.IsDiyRemark;
        }
    }
}
