using System;
using System.Collections.Generic;
using JSON.GTA.BatchEditBase;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Model
#else
namespace GTA.Collect.BatchEdit.Model
#endif
{
    abstract class BooleanComboModelBase : ComboModelBase<BooleanItem>
    {
        public override abstract string Title { get; }

        protected abstract bool getValue(Entity.ShopyyProduct product);

        protected abstract void setValue(ref Entity.ShopyyProduct product, bool value);

        protected override BooleanItem GetValue(Entity.ShopyyProduct product)
        {
            return BooleanItem.CreateInstance(getValue(product));
        }
        protected override void SetValue(ref Entity.ShopyyProduct product, BooleanItem value)
        {
            setValue(ref product, value.Value);
        }

        protected override Func<BooleanItem, BooleanItem, bool> CreateCompareMethod()
        {
            return (obj1, obj2) =>
            {
                return obj1.Value == obj2.Value;
            };
        }
        protected override Func<IEnumerable<BooleanItem>> CreateReadItemsMethod()
        {
            return () =>
            {
                return BooleanItem.Items;
            };
        }
        protected override Func<IEnumerable<BooleanItem>> CreateRefreshItemsMethod()
        {
            return null;
        }
    }
}
