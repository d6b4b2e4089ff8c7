using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute shown as CheckBox, chosen from its values.
    /// </summary>
    public class AliProductAttribute2ForCheckBox : AliProductAttribute2WithChildren
    {
        public AliProductAttribute2ForCheckBox(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, List<AliProductAttributeValue2> values)
            : base(id, names, showType, inputType, keyAttribute, required, visible, values)
        {
        }
    }
}
