/*
 * Exposes a product's custom property list to batch editing. GetValue hands the list to the
 * selected processor, and SetValue stores the returned collection back on the product. The
 * inherited Process runs these steps in the order read, edit, write.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Ali.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 自定义属性。
    /// </summary>
    internal class CustomProperties : SimpleModelBase<ReadOnlyCollection<AliProductCustomProperty>>
    {
        public override string Title
        {
            get
            {
                return "自定义属性";
            }
        }

        public override string Category { get; set; } = "属性";

        protected override IProcessor[] GenProcessors()
        {
            // Array position is the SelectedProcessorIndex value: 0 alters names and values, 1
            // adds properties, 2 removes them, so reordering changes what a stored index selects.
            return new IProcessor[]
            {
                new AlterCustomPropertiesProcessor(),//替换自定义属性名称和值
 
                new AddCustomPropertiesProcessor(),//添加自定义属性

                new RemoveCustomPropertiesProcessor(),//移除自定义属性
            };
        }

        protected override ReadOnlyCollection<AliProductCustomProperty> GetValue(ChoiceProductInfo product)
        {
            return product.CustomPropertyList;
        }

        protected override void SetValue(ref ChoiceProductInfo product, ReadOnlyCollection<AliProductCustomProperty> value)
        {
            product.CustomPropertyList = value;
        }
    }
}
