/*
 * SKU field fixed to not custom; everything else comes from ProductAttrNameForSku.
 */
namespace JSON.GTA.Lazada.Entity
{
    public class ProductAttrNameForSkuSelect : ProductAttrNameForSku
    {
        public ProductAttrNameForSkuSelect(string name, string label, bool isRequired) : base(name, label, isRequired, false)
        {
        }
    }
}
