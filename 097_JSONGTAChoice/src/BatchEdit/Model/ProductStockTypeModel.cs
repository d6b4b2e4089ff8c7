/*
 * Batch-edits a product's stock type through a single processor.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    internal class ProductStockTypeModel : SimpleModelBase<ProductStockType>
    {
        public override string Category { get; set; } = "基本信息";
        public override string Title
        {
            get { return "备货类型"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[] { new ProductStockTypeProcessor() };
        }

        protected override ProductStockType GetValue(ChoiceProductInfo product)
        {
            return product.ProductType;
        }

        /// <summary>
        /// Only products without a ProductId take the new type. A product that already has an ID
        /// keeps its current type, and the call does nothing for it.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, ProductStockType value)
        {
            if (!product.ProductId.HasValue)
                product.ProductType = value;
        }
    }
}
