/*
 * Batch-edits a product's special product types as an array: GetValue copies the list out, a
 * processor from GenProcessors changes it, and SetValue writes it back as a new list.
 */
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    class SpecialProductTypeModel : SimpleModelBase<SpecialProductType[]>
    {
        public override string Category { get; set; } = "基本信息";
        public override string Title => "特殊商品类型";

        protected override SpecialProductType[] GetValue(ChoiceProductInfo product)
        {
            // OfType skips null entries; a null list yields null here, and SetValue's
            // null-conditional then writes null back.
            return product.SpecialProductTypeList?.OfType<SpecialProductType>().ToArray();
        }

        protected override void SetValue(ref ChoiceProductInfo product, SpecialProductType[] value)
        {
            product.SpecialProductTypeList = value?.ToList();
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
            {
                new SpecialAddProcessor(),
                new SpecialRemoveProcessor(),
                new SpecialReplaceProcessor()
            };
        }
    }
}
