/*
 * Adapts a yes/no product setting to the combo-box editing base. Subclasses read and write a plain
 * bool through getValue and setValue, and this class converts that bool to and from the shared
 * BooleanItem instances.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal abstract class BooleanComboModelBase: ComboModelBase<BooleanItem>
    {
        public abstract override string Title { get; }


        protected abstract bool getValue(ShopifyProduct product);


        protected abstract void setValue(ref ShopifyProduct product, bool value);





        protected override BooleanItem GetValue(ShopifyProduct product)
        {
            return BooleanItem.CreateInstance(getValue(product));
        }

        protected override void SetValue(ref ShopifyProduct product, BooleanItem value)
        {
            setValue(ref product, value.Value);
        }

        protected override Func<BooleanItem, BooleanItem, bool> CreateCompareMethod()
        {
            // Items compare by their Value, so any two items that both stand for true count as
            // equal.
            return (obj1, obj2) => obj1.Value == obj2.Value;
        }

        protected override Func<IEnumerable<BooleanItem>> CreateReadItemsMethod()
        {
            return () => BooleanItem.Items;
        }

        protected override Func<IEnumerable<BooleanItem>> CreateRefreshItemsMethod()
        {
            // No refresh method is supplied, so the only item list is the fixed pair read from
            // BooleanItem.Items.
            return null;
        }
    }
}
