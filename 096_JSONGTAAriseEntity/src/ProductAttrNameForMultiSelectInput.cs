/*
 * A multi-choice attribute that also accepts values outside its Children list. Selections live in
 * SelecedItems, whose setter raises a property-change notice and a value-changed event.
 * SetProperties rebuilds the selection from saved properties and turns any saved value with no
 * matching child into a custom ProductAttrValue. GetProperties writes the selection back as one
 * property per item, and the indexer reports a missing selection when the attribute is required.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;
using System.ComponentModel;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 可输入的多选类型属性
    /// </summary>
    public class ProductAttrNameForMultiSelectInput : ProductAttrName, IDataErrorInfo
    {
        private IEnumerable _selectedItems;

        public override ProductAttr Clone()
        {
            // The clone carries only base-level fields and starts with no selection.
            return new ProductAttrNameForMultiSelectInput(Name, Id, IsRequired)
            {
                Children = Children,
                CustomizedPic = CustomizedPic,
                IsBrandProperty = IsBrandProperty,
                IsSaleProp = IsSaleProp
            };
        }

        public ProductAttrNameForMultiSelectInput(string name, long id, bool isRequired) : base(name, id, isRequired)
        {
        }
        /// <summary>
        /// 选择的值
        /// </summary>
        public IEnumerable SelecedItems
        {
            get { return _selectedItems; }
            set
            {
                // The check compares references, so a new list with the same items still raises
                // both notifications.
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                    OnPropertyChanged("SelecedItems");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        public override InputTypeEnum InputType { get { return InputTypeEnum.multiSelectInput; } }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "SelecedItems")
                {
                    if (IsRequired)
                    {
                        // Returns the empty message only for a required attribute whose selection
                        // is null or whose ProductAttrValue items fail the
                        // IsEmptyAndGreaterThanZero check.
                        if (SelecedItems == null || !SelecedItems.OfType<ProductAttrValue>().ToList().IsEmptyAndGreaterThanZero())
                        {
                            return this.Name + "不能为空";
                        }
                    }
                }
                return string.Empty;
            }
        }

        protected override string[] GetErrors()
        {
            return new[] { this["SelecedItems"] };
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public override System.Collections.Generic.IEnumerable<AriseProductProperty> GetProperties()
        {
            if (SelecedItems != null)
            {
                var properties = new List<AriseProductProperty>();
                // Every item must be a ProductAttrValue, because the foreach casts it. Custom
                // items keep the default Id of 0, so they are exported with AttrValueId 0 next to
                // their typed text.
                foreach (ProductAttrValue item in SelecedItems)
                {
                    properties.Add(new AriseProductProperty
                    {
                        AttrName = this.Name,
                        AttrValue = item.Value,
                        AttrNameId = Id,
                        AttrValueId = item.Id,
                        Error = string.IsNullOrEmpty(Error) ? null : this.Name + Error
                    });
                }
                // With nothing selected, the base result is returned instead of an empty list.
                if (properties.Count > 0)
                {
                    return properties;
                }
            }
            return base.GetProperties();
        }

        public override void SetProperties(System.Collections.Generic.IEnumerable<AriseProductProperty> properties)
        {
            // No children means no import at all, and the current selection stays as it is.
            if (Children?.Count > 0)
            {
                var matchVals = new List<ProductAttrValue>();
                IEnumerable<AriseProductProperty> matchedProperties = properties.Where(p => p.AttrNameId == Id);
                foreach (var item in matchedProperties)
                {
                    // An unmatched saved value is kept rather than dropped. Saved ids 5 and 9,
                    // with only 5 among the children, give that child plus a custom item holding
                    // the text saved for 9.
                    var val = Children.FirstOrDefault(c => c.Id == item.AttrValueId);
                    if (val != null)
                        matchVals.Add(val);
                    else
                        matchVals.Add(new ProductAttrValue { IsCustom = true,Value=item.AttrValue });
                }
                // A new list is assigned on every import that reaches this line, so the change
                // events always fire.
                SelecedItems = matchVals;
            }
        }
    }
}
