/*
 * Adapts a boolean product field to the combo-box editing scheme. Subclasses supply a plain bool
 * getter and setter. This base wraps the value in one of two shared BooleanItem instances,
 * compares items by their Value, and offers the fixed two-item list as the choices, with no
 * refresh method.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;
using System.Windows;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    abstract class BooleanComboModelBase : ComboModelBase<BooleanItem>
    {
        public override abstract string Title { get; }

        protected abstract bool getValue(LazadaProduct product);

        protected abstract void setValue(ref LazadaProduct product, bool value);

        /// <summary>
        /// Maps the bool to its shared instance, so equal values always yield the same object.
        /// </summary>
        protected override BooleanItem GetValue(LazadaProduct product)
        {
            return BooleanItem.CreateInstance(getValue(product));
        }

        protected override void SetValue(ref LazadaProduct product, BooleanItem value)
        {
            setValue(ref product, value.Value);
        }

        protected override Func<BooleanItem, BooleanItem, bool> CreateCompareMethod()
        {
            return (obj1, obj2) => { return obj1.Value == obj2.Value; };
        }

        protected override Func<IEnumerable<BooleanItem>> CreateReadItemsMethod()
        {
            return () => { return BooleanItem.Items; };
        }

        protected override Func<IEnumerable<BooleanItem>> CreateRefreshItemsMethod()
        {
            return null;
        }
    }

    /// <summary>
    /// An immutable pair of a bool and its display text. The private constructor means the only
    /// instances are the two created for Items.
    /// </summary>
    class BooleanItem
    {
        private BooleanItem(bool value, string text)
        {
            Value = value;
            Text = text;
        }

        public bool Value { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Index 0 holds the true item and index 1 the false item, so Items must keep that order.
        /// </summary>
        public static BooleanItem CreateInstance(bool value)
        {
            if (value)
                return Items[0];
            else
                return Items[1];
        }

        public static BooleanItem[] Items = new BooleanItem[] { new BooleanItem(true, "是"), new BooleanItem(false, "否") };
    }
}
