/*
 * A multi-choice product attribute whose chosen values are a subset of its Children. A selection
 * reaches SelecedItems in three ways: it can be set directly, derived from captured value mappings
 * through ValuesMapping, or rebuilt from saved properties by SetProperties. Each change raises a
 * property-change notice and a value-changed event. GetProperties turns the selection back into
 * one AriseProductProperty per chosen value. The string indexer supplies the required-field
 * message that GetErrors and Error use.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 多选属性
    /// </summary>
    public class ProductAttrNameForMultiEnum : ProductAttrName, IDataErrorInfo
    {
        /// <summary>
        /// Holds the chosen ProductAttrValue items and is null until something is assigned.
        /// </summary>
        private IEnumerable _selectedItems;

        public override ProductAttr Clone()
        {
            // Only base-level fields are copied, so the clone starts with no selection and no
            // value mapping.
            return new ProductAttrNameForMultiEnum(Name, Id, IsRequired)
            {
                Children = Children,
                CustomizedPic = CustomizedPic,
                IsBrandProperty = IsBrandProperty,
                IsSaleProp = IsSaleProp
            };
        }

        public ProductAttrNameForMultiEnum(string name, long id, bool isRequired) : base(name, id, isRequired)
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
                // The check compares references, so assigning a fresh list with the same items
                // still raises both notifications.
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                    OnPropertyChanged("SelecedItems");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        /// <summary>
        /// 值映射
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<CaptureAttrValueMapping> _valuesMapping;
        public System.Collections.ObjectModel.ReadOnlyCollection<CaptureAttrValueMapping> ValuesMapping
        {
            get { return _valuesMapping; }
            set
            {
                if (_valuesMapping != value)
                {
                    _valuesMapping = value;
                    OnPropertyChanged("ValuesMapping");
                    // The selection is rebuilt only when the IsEmptyAndGreaterThanZero check on
                    // the new mappings passes. Otherwise the earlier selection is kept.
                    if (value.IsEmptyAndGreaterThanZero())
                    {
                        var matchVals = new List<ProductAttrValue>();
                        foreach (var mapping in value)
                        {
                            // A mapping is considered if it has a target id or a target name, but
                            // the lookup below uses the id alone. A mapping with the name "Red"
                            // and a null id compares each child's long Id to null, finds no child
                            // and adds nothing.
                            if (mapping.TargeAttrValueId != null || !mapping.TargeAttrValueName.IsEmpty())
                            {
                                var val = Children.FirstOrDefault(s => s.Id == mapping.TargeAttrValueId);
                                if (val != null)
                                    matchVals.Add(val);
                            }
                        }
                        // Replaces the whole selection, with an empty list when no mapping matched
                        // a child.
                        SelecedItems = matchVals;
                    }
                }
            }
        }

        public override InputTypeEnum InputType { get { return InputTypeEnum.multiEnum; } }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "SelecedItems")
                {
                    if (IsRequired)
                    {
                        // Only a required attribute is checked. The message is returned when the
                        // selection is null or when its ProductAttrValue items fail the
                        // IsEmptyAndGreaterThanZero check; OfType skips items of any other type.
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
                // Each selected item must be a ProductAttrValue, because the foreach casts it.
                // When Error has text, it is prefixed with the attribute name and attached to
                // every row.
                foreach (ProductAttrValue item in SelecedItems)
                {
                    properties.Add(new AriseProductProperty
                    {
                        AttrName = this.Name,
                        AttrValue = item.Value,
                        AttrValueId = item.Id,
                        AttrNameId=Id,
                        Error = string.IsNullOrEmpty(Error) ? null : this.Name + Error
                    });
                }
                // An empty selection falls through to the base result instead of returning an
                // empty list.
                if (properties.Count > 0)
                {
                    return properties;
                }
            }
            return base.GetProperties();
        }

        public override void SetProperties(System.Collections.Generic.IEnumerable<AriseProductProperty> properties)
        {
            // With no children nothing can match, so the current selection is left untouched.
            if (Children?.Count > 0)
            {
                var matchVals = new List<ProductAttrValue>();
                IEnumerable<AriseProductProperty> matchedProperties = properties.Where(p => p.AttrNameId == Id);
                foreach (var item in matchedProperties)
                {
                    // Saved values whose AttrValueId matches no child are dropped. For saved ids 5
                    // and 9, with only 5 among the children, the selection becomes that one child.
                    var val = Children.FirstOrDefault(c => c.Id == item.AttrValueId);
                    if (val != null)
                        matchVals.Add(val);
                }
                // A new list is always assigned here, so the change events fire even when the
                // content is the same.
                SelecedItems = matchVals;
            }
        }
    }
}
