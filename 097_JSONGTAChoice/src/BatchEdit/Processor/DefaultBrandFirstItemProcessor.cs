/*
 * A processor for attribute values whose result is always a new, empty AliProductAttributeValue2,
 * because Process ignores both the incoming value and the argument. It uses the NullDataTemplate
 * key, so no argument is edited for it.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class DefaultBrandFirstItemProcessor : ProcessorBase<AliProductAttributeValue2, AliProductAttributeValue2>
    {
        public override string Title
        {
            get
            {
                return "默认选择可用的第一项";
            }
        }
        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }

        protected override AliProductAttributeValue2 GetArgumentDefault()
        {
            return new AliProductAttributeValue2();
        }

        protected override AliProductAttributeValue2 Process(AliProductAttributeValue2 value, AliProductAttributeValue2 argument)
        {
            return new AliProductAttributeValue2();
        }
    }
}
