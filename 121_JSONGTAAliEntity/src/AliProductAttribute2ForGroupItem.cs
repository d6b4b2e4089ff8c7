using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute shown as GroupItem, chosen from its values.
    /// </summary>
    public class AliProductAttribute2ForGroupItem : AliProductAttribute2WithChildren
    {
        public AliProductAttribute2ForGroupItem(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, List<AliProductAttributeValue2> values)
            : base(id, names, showType, inputType, keyAttribute, required, visible, values)
        {
        }
    }
}
