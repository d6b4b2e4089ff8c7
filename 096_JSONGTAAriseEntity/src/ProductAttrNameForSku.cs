/*
 * An SKU attribute holding several chosen values, which may include custom values not found in its
 * Children. SetProperties rebuilds SelecedItems from saved rows and keeps unmatched values as
 * custom items. GetProperties exports one row per item, and the indexer reports an empty selection
 * when the attribute is required. IsEnabled controls whether the SKU row can be edited, and
 * ToString shows the attribute name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// Sku属性的类型
    ///</summary>
    public class ProductAttrNameForSku : ProductAttrName, IDataErrorInfo
    {
        private IEnumerable _selectedItems;
        /// <summary>
        /// Starts false. Changing it raises only its own property-change notice and never the
        /// value-changed event.
        /// </summary>
        private bool _isEnabled;

        public override ProductAttr Clone()
        {
            // IsEnabled and the selection are not carried over, so the clone starts disabled and
            // with nothing selected.
            return new ProductAttrNameForSku(Name, Id, IsRequired)
            {
                Children = Children,
                CustomizedPic = CustomizedPic,
                IsBrandProperty = IsBrandProperty,
                IsSaleProp = IsSaleProp
            };
        }

        public ProductAttrNameForSku(string name, long id, bool isRequired) : base(name, id, isRequired)
        {
        }

        /// <summary>
        /// Displays the attribute name wherever this object is turned into text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// 选择的值
        /// </summary>
        public IEnumerable SelecedItems
        {
            get { return _selectedItems; }
            set
            {
                // The check compares references, so assigning a new list always raises both
                // notifications.
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                    OnPropertyChanged("SelecedItems");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        /// <summary>
        /// sku行是否可编辑
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Reports the same input type as the multi-choice attribute that accepts typed values.
        /// </summary>
        public override InputTypeEnum InputType { get { return InputTypeEnum.multiSelectInput; } }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "SelecedItems")
                {
                    if (IsRequired)
                    {
                        // Only a required attribute is checked. A null selection, or one whose
                        // ProductAttrValue items fail the IsEmptyAndGreaterThanZero check, returns
                        // the message.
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
                // items are exported with their default Id of 0.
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
                // An empty selection falls back to the base result.
                if (properties.Count > 0)
                {
                    return properties;
                }
            }
            return base.GetProperties();
        }

        public override void SetProperties(System.Collections.Generic.IEnumerable<AriseProductProperty> properties)
        {
            // With no children, the selection stays as it is, even when saved rows exist.
            if (Children?.Count > 0)
            {
                var matchVals = new List<ProductAttrValue>();
                IEnumerable<AriseProductProperty> matchedProperties = properties.Where(p => p.AttrNameId == Id);
                foreach (var item in matchedProperties)
                {
                    // Saved ids 5 and 9, with only 5 among the children, give that child plus a
                    // custom item holding the text saved for 9.
                    var val = Children.FirstOrDefault(c => c.Id == item.AttrValueId);
                    if (val != null)
                        matchVals.Add(val);
                    else
                        matchVals.Add(new ProductAttrValue { IsCustom = true, Value = item.AttrValue });
                }
                // A new list is assigned each time, so both change events fire on every import.
                SelecedItems = matchVals;
            }
        }
    }
}
