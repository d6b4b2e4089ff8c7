using System.Collections.Generic;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.DAL
{
    /// <summary>
    /// Attribute mappings of captured products: a source attribute and value matched to a Lazada
    /// attribute, and a Lazada SKU attribute matched to a set of source property names and its values.
    /// </summary>
    public interface IProductMapping
    {
        void SaveLazadaProductMapping(LazadaProductMapping mapping);

        LazadaProductMapping SelectLazadaProductMapping(long categoryId, string sourceAttrName, string sourceAttrValue);

        List<LazadaAttribute> ReadAttributeValue(long categoryId, string targetAttrName, string sourceAttrNames);

        void SaveAttribute(long categoryId, string targetAttrName, string sourceAttrNames, List<LazadaAttribute> values);

        List<string> ReadAttributeName(long categoryId, string targetAttrName);

        void SaveAttributes(long categoryId, string targetAttrName, string sourceAttrNames);
    }
}
