/*
 * Holds one chosen value for a drop-down attribute, plus an optional unit, and converts it to and
 * from ShopeeAttribute records. SetProperties restores the choice from saved records by matching a
 * child on both Id and name. GetProperties writes the choice back as one attribute holding one
 * value. Each setter raises PropertyChanged and then OnValueChanged only when the stored value
 * actually changes. The IDataErrorInfo members report a missing choice when the attribute is
 * required.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 下拉框格式的属性值类型
    /// </summary>
    public class ProductAttrNameForDropDown : ProductAttrName, IDataErrorInfo
    {
        private string _SelectedItemUnit;
        private ProductAttrValue _selectedItem;

        /// <summary>
        /// 初始化 <see cref="ProductAttrNameForDropDown"/> 类的新实例
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="name">NameKey</param>
        public ProductAttrNameForDropDown(long id, string name, bool isRequired) : base(id, name, isRequired) { }

        /// <summary>
        /// 指示显示框的输入类型
        /// </summary>
        public override AttributeInputType InputType => AttributeInputType.DROP_DOWN;

        /// <summary>
        /// 属性值的单位
        /// </summary>
        public string SelectedItemUnit
        {
            get => _SelectedItemUnit;
            set
            {
                // Strings compare by content, so assigning an equal unit again raises no
                // notifications.
                if (_SelectedItemUnit != value)
                {
                    _SelectedItemUnit = value;
                    OnPropertyChanged("SelectedItemUnit");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        /// <summary>
        /// 属性值Value
        /// </summary>
        public ProductAttrValue SelectedItem
        {
            get => _selectedItem;
            set
            {
                // ProductAttrValue defines no equality operator, so this compares references. A
                // different object with the same Id and names still counts as a change and raises
                // both notifications.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        /// <summary>
        /// Error reports only the SelectedItem check, so the object is invalid exactly when a
        /// required attribute has nothing selected.
        /// </summary>
        public string Error => this["SelectedItem"];
        
        public string this[string columnName]
        {
            get
            {
                // Only the SelectedItem column is validated. Any other column name yields an empty
                // string, which means no error.
                if (columnName == "SelectedItem"
                    && SelectedItem == null
                    && this.IsRequired)
                {
                    return "请选择项";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns an empty list when nothing is selected. Otherwise it returns a one-element list
        /// whose single value carries the selected value's Id and ValueName and the separately held
        /// unit.
        /// </summary>
        public override IEnumerable<ShopeeAttribute> GetProperties()
        {
            var shopeeAttributes = new List<ShopeeAttribute>();

            if (this.SelectedItem != null)
            {
                var spArry = new ShopeeAttribute
                {
                    AttrId = Id,
                    SelectValues = new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeAttributeValue>(new List<ShopeeAttributeValue>()
                    {
                        new ShopeeAttributeValue()
                        {
                            AttrValueId = this.SelectedItem.Id,
                            AttrValue = this.SelectedItem.ValueName,
                            ValueUnit = this.SelectedItemUnit
                        }
                    })
                };
                shopeeAttributes.Add(spArry);
            }


            return shopeeAttributes;
        }

        public override void SetProperties(IEnumerable<ShopeeAttribute> properties)
        {
            var savedItems = new List<ProductAttrValue>();
            // Only the first saved attribute with this Id is read, and later ones with the same Id
            // are ignored.
            var savedProperty = properties.FirstOrDefault(p => p.AttrId == Id);
            if (savedProperty != null
                && savedProperty.SelectValues != null
                && savedProperty.SelectValues.Any())
            {
                foreach (var value in savedProperty.SelectValues)
                {
                    // A saved entry with a zero id and blank text is skipped.
                    if (value.AttrValueId != 0 || !string.IsNullOrWhiteSpace(value.AttrValue))
                    {
                        // A child matches only when its Id equals the saved id and the saved text
                        // equals either its ValueName or its DisplayValueName. For example, saved
                        // id 5 with text matching neither name selects nothing.
                        var item = this.Children.FirstOrDefault(o => o.Id == value.AttrValueId && (o.ValueName == value.AttrValue || o.DisplayValueName == value.AttrValue));
                        if (item != null)
                        {
                            savedItems.Add(item);
                        }
                    }
                }
            }

            // Every match is collected, but only the first is used. The unit comes from the
            // matched child's own ValueUnit, not from the saved value's ValueUnit. With no match
            // both properties are cleared, and each raises notifications if it held a value.
            var firstItem = savedItems.FirstOrDefault();
            if (firstItem != null)
            {
                this.SelectedItem = firstItem;
                this.SelectedItemUnit = firstItem.ValueUnit;
            }
            else
            {
                this.SelectedItem = null;
                this.SelectedItemUnit = null;
            }
        }
    }
}
