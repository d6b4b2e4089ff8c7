using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category attribute chosen from its values (SKU, ListBox, CheckBox, groups).
    /// </summary>
    public abstract class AliProductAttribute2WithChildren : AliProductAttribute2
    {
        protected AliProductAttribute2WithChildren(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, List<AliProductAttributeValue2> values)
            : base(id, names, showType, inputType, keyAttribute, required, visible)
        {
            Values = new ReadOnlyCollection<AliProductAttributeValue2>(values ?? new List<AliProductAttributeValue2>());
            ConvertValues();
            SelectedItems = NewSelection(new AliProductAttributeValue2[0]);
        }

        public ReadOnlyCollection<AliProductAttributeValue2> Values { get; }

        /// <summary>
        /// The chosen values, in the order chosen.
        /// </summary>
        public ObservableCollection<AliProductAttributeValue2> SelectedItems { get; private set; }

        public int SelectedCount => SelectedItems.Count;

        /// <summary>
        /// Makes this attribute the owner of its values again (a copy made by Clone shares them with the original).
        /// </summary>
        public void ConvertValues()
        {
            foreach (var value in Values)
                value.Attribute = this;
        }

        public override AliProductProperty[] Read()
        {
            return SelectedItems.Select(Property).ToArray();
        }

        protected override void BindOwn(List<AliProductProperty> properties)
        {
            var ids = properties.Select(p => p.AttrValueId).ToList();
            ReplaceSelection(Values.Where(v => ids.Contains(v.Id)));
        }

        /// <summary>
        /// Makes the values given (none for null) the choice.
        /// </summary>
        public void ReplaceSelection(IEnumerable<AliProductAttributeValue2> values)
        {
            var chosen = (values ?? Enumerable.Empty<AliProductAttributeValue2>()).ToList();
            SelectedItems.Clear();
            foreach (var value in chosen)
                SelectedItems.Add(value);
        }

        protected override void CopyChoice()
        {
            SelectedItems = NewSelection(SelectedItems);
        }

        private ObservableCollection<AliProductAttributeValue2> NewSelection(IEnumerable<AliProductAttributeValue2> chosen)
        {
            var selection = new ObservableCollection<AliProductAttributeValue2>(chosen);
            selection.CollectionChanged += (s, e) => OnAttributeChanged();
            return selection;
        }
    }
}
