/*
 * Multi-select attribute field whose selection is a list of ProductAttrValue children. The
 * selection can come from a value mapping or from saved attributes; either way a new list goes to
 * SelecedItems, raising property and value-changed notifications. GetProperties turns each chosen
 * child into its own LazadaAttribute and uses the base entry when nothing is chosen.
 */
using JSON.GTA.Entity;
using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 多选
    /// </summary>
    public class ProductAttrNameForMultiSelect : ProductAttrName, IDataErrorInfo
    {
        private IEnumerable _selectedItems;

        /// <summary>
        /// 选择的项
        /// </summary>
        public IEnumerable SelecedItems
        {
            get { return _selectedItems; }
            set
            {
                // Compared by reference: a new list with equal contents still counts as a change.
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                    this.OnPropertyChanged("SelecedItems");
                    this.OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        private System.Collections.ObjectModel.ReadOnlyCollection<CaptureAttrValueMapping> _valuesMapping;

        public System.Collections.ObjectModel.ReadOnlyCollection<CaptureAttrValueMapping> ValuesMapping
        {
            get { return _valuesMapping; }
            set
            {
                if (_valuesMapping != value)
                {
                    _valuesMapping = value;
                    this.OnPropertyChanged("ValuesMapping");
                    // Only when this check passes is the selection rebuilt; otherwise SelecedItems
                    // keeps whatever it held.
                    if (value.IsEmptyAndGreaterThanZero())
                    {
                        var selectedItemList = new List<ProductAttrValue>();
                        foreach (var item in value)
                        {
                            // Entries whose TargeAttrValueName.IsEmpty() is true are skipped, and
                            // the match against a child's Value is exact, with no trimming.
                            if (!item.TargeAttrValueName.IsEmpty())
                            {
                                // When no child matches, the mapping entry is skipped.
                                var attrValue = Children.FirstOrDefault(s => s.Value == item.TargeAttrValueName);
                                if (attrValue != null)
                                {
                                    selectedItemList.Add(attrValue);
                                }
                            }
                        }
                        this.SelecedItems = selectedItemList;
                    }
                }
            }
        }

        public ProductAttrNameForMultiSelect(string name, string label, bool isRequired) : base(name, label, isRequired)
        {

        }



        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.multiSelect; }
        }

        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }
        public string Error
        {
            get { return this.GetError(); }
        }

        public override IEnumerable<LazadaAttribute> GetProperties()
        {

            if (this.SelecedItems != null)
            {
                var selectedItemList = new List<LazadaAttribute>();
                // The typed loop casts every item to ProductAttrValue, so any other item type
                // throws InvalidCastException.
                foreach (ProductAttrValue checkeArrt in this.SelecedItems)
                {
                    // All entries share Name and Label, and a non-empty Error is stored as Name
                    // plus Error; three chosen children give three entries.
                    selectedItemList.Add(new LazadaAttribute { AttrName = this.Name, AttrValue = checkeArrt.Value, Label = this.Label, Error = string.IsNullOrEmpty(Error) ? null : Name + Error });
                }
                if (selectedItemList.Count > 0)
                {
                    return selectedItemList;
                }

            }

            // A null or empty selection falls back to the base: a name-only entry if required,
            // otherwise nothing.
            return base.GetProperties();
        }



        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
            // Null or empty Children leaves the current selection unchanged.
            if (this.Children?.Count > 0)
            {
                var children = new List<ProductAttrValue>();
                foreach (var item in properties.Where(p => p.AttrName == this.Name))
                {
                    // TrimEnd on both sides lets a saved "M " match a child "M"; saved values with
                    // no child are dropped, and repeats add the child again.
                    var attr = this.Children.FirstOrDefault(c => c.Value?.TrimEnd() == item.AttrValue?.TrimEnd());
                    if (attr != null)
                    {
                        children.Add(attr);
                    }
                }
                // Always a new list, so an absent attribute empties the selection.
                this.SelecedItems = children;
            }
        }

    }

}
