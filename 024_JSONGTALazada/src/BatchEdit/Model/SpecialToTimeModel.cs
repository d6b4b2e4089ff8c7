/*
 * Sets one promotion end time on every SKU of a product through AlterSaleTimeProcessor.
 */
using System;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    /// <summary>
    /// 特价结束日期
    /// </summary>
    class SpecialToTimeModel : SimpleModelBase<DateTime?>
    {
         public SpecialToTimeModel()
        {
        }

        public override string Title
        {
            get { return "促销结束时间"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[] { new Processor.AlterSaleTimeProcessor() };
        }

        /// <summary>
        /// Always returns null, so the processor starts from no value rather than from any SKU's
        /// current end time.
        /// </summary>
        protected override DateTime? GetValue(LazadaProduct product)
        {
            return default(DateTime?);
        }

        /// <summary>
        /// Every SKU receives the same value, null included, so a null clears the end time on all
        /// of them.
        /// </summary>
        protected override void SetValue(ref LazadaProduct product, DateTime? value)
        {
            foreach (var item in product.SkuPrices)
            {
                item.SpecialToTime = value;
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
