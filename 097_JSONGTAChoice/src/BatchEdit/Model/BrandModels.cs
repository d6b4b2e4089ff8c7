/*
 * Batch-edit model that writes a brand choice into each product's property list. SetValue loads
 * the product category's attributes through ProductCategoryBLL and finds the one whose display
 * name matches the brand label. It then sets that attribute's selected item and swaps the
 * resulting properties into the product in place of any entry with the same attribute id. GetValue
 * reads nothing, so no current brand comes from the product.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;

using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    class BrandModels : SimpleModelBase<AliProductAttributeValue2>
    {
        private JSON.GTA.Choice.BLL.ProductCategoryBLL productCategory2;

        public override string Category { get; set; } = "属性";
        public BrandModels(OnlineShop currentShop)
        {
            // The BLL instance is bound to the shop passed here and reused for every product this
            // model edits.
            productCategory2 = JSON.GTA.Choice.BLL.ProductCategoryBLL.CreateInstance(currentShop);
        }
        public override string Title
        {
            get { return "修改品牌"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] { new Processor.PropertyListBrandProcessor(), new Processor.DefaultBrandFirstItemProcessor() };
        }

        protected override AliProductAttributeValue2 GetValue(ChoiceProductInfo product)
        {
            return null;
        }

        protected override void SetValue(ref ChoiceProductInfo product, AliProductAttributeValue2 value)
        {

            // A null value leaves the product untouched, and so does a category whose attributes
            // have no brand entry.
            if (value != null)
            {
                var list = productCategory2.GetProductAttributes(product.CategoryId, false, true);

                if (list.FirstOrDefault(o => o.DisplayName == "品牌") != null)
                {
                    var attr = list.FirstOrDefault(o => o.DisplayName == "品牌") as AliProductAttribute2ForListBox;
                    System.Collections.Generic.IList<AliProductProperty> Attribute = null;
                    // A nonzero Id means a concrete brand was chosen, and it is applied as given.
                    if (value.Id != 0)
                    {
                        attr.SelectedItem = value;
                        Attribute = attr.Read();
                    }
                    else
                    {
                        // With Id 0 a default is picked by position: one value gives index 0, two
                        // give index 1, and three or more give index 2. An empty Values list
                        // leaves SelectedItem as loaded.
                        if (attr.Values.Count == 1)
                        {
                            attr.SelectedItem = attr.Values[0];
                        }
                        else if (attr.Values.Count == 2)
                        {
                            attr.SelectedItem = attr.Values[1];
                        }
                        else if (attr.Values.Count > 2)
                        {
                            attr.SelectedItem = attr.Values[2];
                        }
                        Attribute = attr.Read();
                    }
                    var prolist = new System.Collections.Generic.List<AliProductProperty>();
                    if (product.PropertyList != null)
                        prolist = product.PropertyList?.ToList();
                    // Only the first existing property with the brand's attribute id is removed
                    // before the new properties are appended at the end.
                    if (prolist?.FirstOrDefault(o => o.AttrId == Attribute[0].AttrId) != null)
                    {
                        prolist.Remove(prolist.FirstOrDefault(o => o.AttrId == Attribute[0].AttrId));
                    }
                    prolist.AddRange(Attribute);
                    product.PropertyList = new System.Collections.ObjectModel.ReadOnlyCollection<AliProductProperty>(prolist);
                }

            }
        }
    }
}
