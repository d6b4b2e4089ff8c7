/*
 * Holds a typed-in range and its unit for one category attribute. Read turns the range into at
 * most one product property. BindOwn fills the range back from the first property that the base
 * Bind picked out by the attribute's id.
 */
using System.Collections.Generic;
using System.Linq;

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

        public override AliProductProperty[] Read()
        {
            // The result is empty only when both ends are blank. If only one end is given, one
            // property is still returned with the other end as it stands.
            if (string.IsNullOrWhiteSpace(StartValue) && string.IsNullOrWhiteSpace(EndValue)) return new AliProductProperty[0];
            // The plain value slots stay null, and the range and unit travel in the Start, End and
            // Unit fields instead.
            return new[] { new AliProductProperty(Id, null, null) { AttrName = DisplayName, Attribute = this, AttrValueStart = StartValue, AttrValueEnd = EndValue, AttrValueUnit = SelectedUnit?.UnitName } };
        }

        protected override void BindOwn(List<AliProductProperty> properties)
        {
            var property = properties.FirstOrDefault();
            StartValue = property?.AttrValueStart;
            EndValue = property?.AttrValueEnd;
            // The unit is matched by exact name. If no property was bound or no unit matches,
            // SelectedUnit becomes null.
            SelectedUnit = Units?.FirstOrDefault(u => u.UnitName == property?.AttrValueUnit);
            // StartValue and EndValue do not raise the change event themselves, so it is raised
            // once here after all three fields are set.
            OnAttributeChanged();
        }
    }
}
