using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute shown as Interval, typed in, in one of its units.
    /// </summary>
    public class AliProductAttribute2ForInterval : AliProductAttribute2WithUnit
    {
        public AliProductAttribute2ForInterval(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, IList<AliProductAttributeUnit2> units)
            : base(id, names, showType, inputType, keyAttribute, required, visible, units)
        {
        }

        /// <summary>
        /// The range the product gives, and its unit.
        /// </summary>
        public string StartValue { get; set; }

        public string EndValue { get; set; }
    }
}
