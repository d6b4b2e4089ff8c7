/*
 * Holds the units a typed-in attribute allows and the one chosen. Setting SelectedUnit raises the
 * base attribute's change notice, as choosing a value does.
 */
using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute typed in, in one of its units (Input, Interval).
    /// </summary>
    public abstract class AliProductAttribute2WithUnit : AliProductAttribute2
    {
        protected AliProductAttribute2WithUnit(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, IList<AliProductAttributeUnit2> units)
            : base(id, names, showType, inputType, keyAttribute, required, visible)
        {
            // Keeps the list given as it is, null included.
            Units = units;
        }

        public IList<AliProductAttributeUnit2> Units { get; }

        private AliProductAttributeUnit2 _selectedUnit;

        public AliProductAttributeUnit2 SelectedUnit
        {
            get { return _selectedUnit; }
            // Raises the notice on every set, even when the same unit is set again.
            set { _selectedUnit = value; OnAttributeChanged(); }
        }
    }
}
