/*
 * Edits a product's per-lot quantity as a whole number through the numeric processors built with
 * zero decimals.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 每包数量。
    /// </summary>
    internal class LotNum : NumberModelBase
    {

        public override string Category { get; set; } = "基本信息";

        public LotNum()
            : base(0)
        {
        }

        public override string Title
        {
            get { return "每包数量"; }
        }

        protected override double GetValue(ChoiceProductInfo product)
        {
            return product.LotNum;
        }

        protected override void SetValue(ref ChoiceProductInfo product, double value)
        {
            // The cast to uint drops any fraction, e.g. 12.7 becomes 12.
            product.LotNum = (uint)value;
        }
    }
}
