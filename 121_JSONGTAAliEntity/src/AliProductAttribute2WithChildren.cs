using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute chosen from its values (SKU, ListBox, CheckBox).
    /// </summary>
    public abstract class AliProductAttribute2WithChildren : AliProductAttribute2
    {
        protected AliProductAttribute2WithChildren(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, List<AliProductAttributeValue2> values)
            : base(id, names, showType, inputType, keyAttribute, required, visible)
        {
            Values = values;
            foreach (var value in values ?? new List<AliProductAttributeValue2>())
                value.Attribute = this;
        }

        public List<AliProductAttributeValue2> Values { get; }
    }
}
