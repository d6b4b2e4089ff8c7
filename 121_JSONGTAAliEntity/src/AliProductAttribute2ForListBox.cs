using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// The one chosen value.
        /// </summary>
        public AliProductAttributeValue2 SelectedItem
        {
            get { return SelectedItems.FirstOrDefault(); }
            set
            {
                if (SelectedItem == value) return;
                if (SelectedItems.Count > 0)
                    SelectedItems.Clear();
                if (value != null)
                    SelectedItems.Add(value);
            }
        }

        /// <summary>
        /// The chosen value, then what the attributes it brings in have chosen.
        /// </summary>
        public override AliProductProperty[] Read()
        {
            var children = SelectedItem?.ChildAttributes ?? Enumerable.Empty<AliProductAttribute2>();
            return base.Read().Concat(children.SelectMany(c => c.Read())).ToArray();
        }
    }
}
