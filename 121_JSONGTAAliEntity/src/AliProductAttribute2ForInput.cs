using System.Collections.Generic;
using System.Linq;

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

        private string _value;

        /// <summary>
        /// The text typed in, without its unit.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; OnAttributeChanged(); }
        }

        /// <summary>
        /// The text and its unit, as "12 cm".
        /// </summary>
        public override AliProductProperty[] Read()
        {
            if (string.IsNullOrWhiteSpace(Value)) return new AliProductProperty[0];
            var text = SelectedUnit == null ? Value.Trim() : Value.Trim() + " " + SelectedUnit.UnitName;
            return new[] { new AliProductProperty(Id, text) { AttrName = DisplayName, Attribute = this, AttrValueUnit = SelectedUnit?.UnitName } };
        }

        protected override void BindOwn(List<AliProductProperty> properties)
        {
            var text = properties.FirstOrDefault()?.AttrValue;
            var parts = (text ?? string.Empty).Split(new[] { ' ' }, 2);
            var unit = parts.Length > 1 ? Units?.FirstOrDefault(u => u.UnitName == parts[1].Trim()) : null;
            SelectedUnit = unit;
            Value = unit != null ? parts[0] : text;
        }
    }
}
