using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute shown as ListBox, chosen from its values.
    /// </summary>
    public class AliProductAttribute2ForListBox : AliProductAttribute2WithChildren
    {
        public AliProductAttribute2ForListBox(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, List<AliProductAttributeValue2> values, bool supportEnumInput)
            : base(id, names, showType, inputType, keyAttribute, required, visible, values)
        {
            SupportEnumInput = supportEnumInput;
        }

        public bool SupportEnumInput { get; }
    }
}
