/*
 * Sets a product's stock type to the chosen value, whatever it was before. The default choice is
 * BuyerInventory, and the display text is the chosen value's display name.
 */
#region

using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    internal class ProductStockTypeProcessor:ProcessorBase<ProductStockType,ProductStockType>
    {
        #region Overrides of ProcessorDefinition

        public override string Title
        {
            get { return "修改"; }
        }

        public override string DataTemplateKey
        {
            get { return "ProductStockTypeProcessor"; }
        }

        protected override ProductStockType GetArgumentDefault()
        {
            #region 0


            return ProductStockType.BuyerInventory;

            #endregion
        }
        /// <summary>
        /// The current value is ignored, so every product gets the argument.
        /// </summary>
        protected override ProductStockType Process(ProductStockType value, ProductStockType argument)
        {
            return argument;
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Uses DisplayHelper so the shown text is the enum's display name, not its identifier.
        /// </summary>
        public override string ToString()
        {
            return DisplayHelper.GetDisplayName(Argument);
        }

        #endregion
    }
}
