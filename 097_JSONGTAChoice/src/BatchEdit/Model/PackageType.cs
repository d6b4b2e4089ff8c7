/*
 * Batch-edits whether a product is sold as a package, using the boolean combo base.
 */
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 产品包装销售类型
    /// </summary>
    internal class PackageType : BooleanComboModelBase
    {
        public override string Category { get; set; } = "基本信息";
        public override string Title
        {
            get { return "是否打包销售"; }
        }

        protected override bool getValue(ChoiceProductInfo product)
        {
            return product.PackageType;
        }

        /// <summary>
        /// Returns true only when the flag actually changes: a stored false with value true gives
        /// result false, so true is returned; equal values return false.
        /// </summary>
        protected override bool setValue(ref ChoiceProductInfo product, bool value)
        {
            var result = (product.PackageType == value);
            product.PackageType = value;
            return !result;
        }
    }
}
