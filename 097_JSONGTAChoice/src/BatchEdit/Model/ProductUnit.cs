/*
 * Offers a combo of measurement units read from UnitBLL.Instance.Units and compared by Id, then
 * writes the chosen unit's Id to the product's UnitID.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    internal class ProductUnit : ComboModelBase<AliUnit>
    {
        public override string Category { get; set; } = "基本信息";

        public override string Title
        {
            get { return "计量单位"; }
        }

        /// <summary>
        /// Always returns null rather than the product's current unit.
        /// </summary>
        protected override AliUnit GetValue(ChoiceProductInfo product)
        {
            return null;
        }

        protected override void SetValue(ref ChoiceProductInfo product, AliUnit value)
        {
            product.UnitID = value.Id;
        }

        protected override Func<AliUnit, AliUnit, bool> CreateCompareMethod()
        {
            return (obj1, obj2) => obj1.Id == obj2.Id;
        }

        protected override Func<IEnumerable<AliUnit>> CreateReadItemsMethod()
        {
            return () => UnitBLL.Instance.Units;
        }

        /// <summary>
        /// Returns null, so no refresh source is supplied for the unit list.
        /// </summary>
        protected override Func<IEnumerable<AliUnit>> CreateRefreshItemsMethod()
        {
            return null;
        }
    }
}
