using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute shown as Input, typed in, in one of its units.
    /// </summary>
    public class AliProductAttribute2ForInput : AliProductAttribute2WithUnit
    {
        public AliProductAttribute2ForInput(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, IList<AliProductAttributeUnit2> units)
            : base(id, names, showType, inputType, keyAttribute, required, visible, units)
        {
        }

        public string Value { get; set; }
    }
}
