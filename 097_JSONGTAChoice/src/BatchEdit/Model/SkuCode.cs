/*
 * Batch-edits the product code of every SKU using the single-text processors. It has its own
 * nested Info with a settable SKU list, and like the other SKU models it shares the product's list
 * from GetValue through Process to SetValue.
 */
using System.Collections.ObjectModel;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    internal class SkuCode : ModelBase<SkuCode.Info, string>
    {
        public override string Category { get; set; } = "价格与库存";
        public override string Title
        {
            get { return "商品编码"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return TextModelBase.ProcessorsForSingle;
        }

        /// <summary>
        /// Unlike the numeric SKU models, there is no null-argument or empty-list check. Whenever
        /// the list exists, every SKU's code goes through the processor with whatever argument was
        /// given, and the SKU objects are changed in place.
        /// </summary>
        protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (value.SkuPriceList != null)
            {
                foreach (var d in value.SkuPriceList)
                {
                    d.SkuCode = processor.Process(d.SkuCode, argument);
                }
            }

            return value;
        }

        protected override Info GetValue(ChoiceProductInfo product)
        {
            return new Info(product.SkuPriceList);
        }

        protected override void SetValue(ref ChoiceProductInfo product, Info value)
        {
            product.SkuPriceList = value.SkuPriceList;
        }

        /// <summary>
        /// Same shape as the shared Info class, but the list has a public setter.
        /// </summary>
        public class Info
        {
            public ReadOnlyCollection<ChoiceProductSkuPrice> SkuPriceList { get; set; }

            public Info(ReadOnlyCollection<ChoiceProductSkuPrice> skuPriceList)
            {
                this.SkuPriceList = skuPriceList;
            }
        }
    }
}
