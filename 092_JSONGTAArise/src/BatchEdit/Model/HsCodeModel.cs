/*
 * Batch-edit model for the customs code field. Its value is the whole product, which is handed to
 * its only processor, UpdateProductHsCodeProcessor, at index 0.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 海关编码
    /// </summary>
    class HsCodeModel : SimpleModelBase<AriseProduct>
    {
        public override string Category { get; set; } = "属性";

        public override string Title
        {
            get
            {
                return "海关描述";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
            {
                new UpdateProductHsCodeProcessor()
            };
        }

        protected override AriseProduct GetValue(AriseProduct product)
        {
            return product;
        }

        protected override void SetValue(ref AriseProduct product, AriseProduct value)
        {
            // Replaces the caller's product with the processor's result, so a processor that
            // returns a new object swaps out the whole product.
            product = value;
        }
    }
}
