/*
 * Replaces a product's brand attribute value with the one chosen in the UI. The default argument
 * is null.
 */
#region

using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    internal class PropertyListBrandProcessor:ProcessorBase<AliProductAttributeValue2,AliProductAttributeValue2>
    {
        #region Overrides of ProcessorDefinition

        public override string Title
        {
            get { return "修改产品品牌"; }
        }

        public override string DataTemplateKey
        {
            get { return "AlterListBrandProcessor"; }
        }

        protected override AliProductAttributeValue2 GetArgumentDefault()
        {
            return null;
        }

        /// <summary>
        /// The incoming value is discarded, and the argument replaces it outright.
        /// </summary>
        protected override AliProductAttributeValue2 Process(AliProductAttributeValue2 value, AliProductAttributeValue2 argument)
        {
            return argument;
        }



        #endregion

     
    }
}
