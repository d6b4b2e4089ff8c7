/*
 * Sets one promotion start time on every SKU of a product through AlterSaleTimeProcessor.
 */
using System;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    /// <summary>
    /// 特价开始日期
    /// </summary>
    class SpecialFromTimeModel : SimpleModelBase<DateTime?>
    {
        public SpecialFromTimeModel()
        {
        }

        public override string Title
        {
            get { return "促销开始时间"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[] { new Processor.AlterSaleTimeProcessor() };
        }

        /// <summary>
        /// Always returns null, so the processor starts from no value rather than from any SKU's
        /// current start time.
        /// </summary>
        protected override DateTime? GetValue(LazadaProduct product)
        {
            return default(DateTime?);
        }

        /// <summary>
        /// Every SKU receives the same value, null included, so a null clears the start time on all
        /// of them.
        /// </summary>
        protected override void SetValue(ref LazadaProduct product, DateTime? value)
        {
            foreach (var item in product.SkuPrices)
            {
                item.SpecialFromTime = value;
            }
        }
        public override bool IsTop
        {
            get { return true; }
        }

        public override bool IsUnique
        {
            get { return true; }
        }
    }
}
