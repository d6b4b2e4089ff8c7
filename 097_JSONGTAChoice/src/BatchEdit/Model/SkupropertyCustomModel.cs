/*
 * Batch-edits the custom names of a product's SKU properties. GetValue hands the processors a copy
 * of the property list. SetValue stores the edited list back and copies each custom value onto the
 * matching properties inside the product's SKU price entries.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BLL;
using System.Collections.ObjectModel;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    class SkupropertyCustomModel : SimpleModelBase<List<AliProductSkuProperty>>
    {
        public override string Category { get; set; } = "属性";

        public override string Title => "规格属性-自定义名称";

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] {
                new SkupropertyCustomReplaceProcessor(),
                new SkupropertyCustomEmptyProcessor(),
            };
        }

        protected override List<AliProductSkuProperty> GetValue(ChoiceProductInfo product)
        {
            // ToList makes a separate list for the processors to edit, so the product's own list
            // changes only when SetValue replaces it.
            return product.SkuPropertyList.ToList();
        }

        protected override void SetValue(ref ChoiceProductInfo product, List<AliProductSkuProperty> value)
        {
            product.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(value);
            // The price entries' properties are synced as well, matched on AttrId and AttrValueId;
            // this runs only when IsEmptyAndGreaterThanZero holds for both the price list and the
            // new value.
            if (product.SkuPriceList.IsEmptyAndGreaterThanZero() && value.IsEmptyAndGreaterThanZero())
            {
                foreach (var skuPrice in product.SkuPriceList)
                {
                    if (skuPrice.SkuPropertyList.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var attr in skuPrice.SkuPropertyList)
                        {
                            // FirstOrDefault takes the first match, so a later duplicate
                            // AttrId/AttrValueId pair in value is ignored; with no match the
                            // attribute keeps its old custom value.
                            var cvalue = value.FirstOrDefault(s => s.AttrId == attr.AttrId && s.AttrValueId == attr.AttrValueId);
                            if (cvalue != null)
                                attr.CustomAttrValue = cvalue.CustomAttrValue;
                        }
                    }
                }
            }
        }

    }
}
