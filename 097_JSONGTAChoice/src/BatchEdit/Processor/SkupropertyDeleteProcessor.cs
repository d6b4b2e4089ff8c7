/*
 * Clears both the SKU price list and the SKU property list of each SkuPropertyInfo it processes.
 * The string argument is not used by Process; it defaults to empty, and the step uses the template
 * keyed NullDataTemplate.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 清空价格属性的处理器。
    /// </summary>
    class SkupropertyDeleteProcessor : ProcessorBase<SkuPropertyInfo, string>
    {
        public override string Title
        {
            get { return "清空价格属性"; }
        }
        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }
        protected override SkuPropertyInfo Process(SkuPropertyInfo value, string argument)
        {
            // Both lists are set to null rather than emptied, and the same object is returned.
            value.SkuPriceList = null;
            value.SkuPropertyList = null;
            return value;
        }
    }
}
