/*
 * Adapts a plain bool product field to the combo-box editing model. Subclasses supply only a title
 * and a bool getter and setter. This class wraps the bool in the two shared BooleanItem choices,
 * compares choices by Value, and offers both as the fixed item list with no refresh delegate.
 */
using JSON.GTA.Choice.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    abstract class BooleanComboModelBase : ComboModelBase<BooleanItem>
    {
        public override abstract string Title { get; }

        protected abstract bool getValue(ChoiceProductInfo product);

        protected abstract bool setValue(ref ChoiceProductInfo product, bool value);


        protected override BooleanItem GetValue(ChoiceProductInfo product)
        {
            return BooleanItem.CreateInstance(this.getValue(product));
        }

        protected override void SetValue(ref ChoiceProductInfo product, BooleanItem value)
        {
            setValue(ref product, value.Value);
        }

        /// <summary>
        /// Compares by Value rather than by reference, so a deserialized BooleanItem still matches
        /// the shared instance with the same flag.
        /// </summary>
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
}
