/*
 * Holds a combo-box attribute whose value is kept as display text, plus an optional unit. That
 * text can be one of the Children or text the user typed. GetProperties turns the text back into a
 * child's Id and ValueName when a child's DisplayValueName matches it; otherwise it sends the text
 * with Id 0. SetProperties does the reverse and rebuilds a free-text entry when the saved id is 0.
 * The IDataErrorInfo members check that a value is present and within 40 characters.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 列表格式的属性值类型
    /// </summary>
    public class ProductAttrNameForListBox : ProductAttrName, IDataErrorInfo
    {
        private string _selectedItemValue;
        private string _SelectedItemUnit;

        /// <summary>
        /// 初始化 <see cref="ProductAttrNameForListBox"/> 类的新实例
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="name">NameKey</param>
        public ProductAttrNameForListBox(long id, string name, bool isRequired) : base(id, name, isRequired) { }

        /// <summary>
        /// 指示显示框的输入类型
        /// </summary>
        public override AttributeInputType InputType => AttributeInputType.COMBO_BOX;

        /// <summary>
        /// 属性值Value 如果在列表中找不到值，就保存为用户输入的值
        /// </summary>
        public string SelectedItemValue
        {
            get => _selectedItemValue;
            set
            {
                if (_selectedItemValue != value)
                {
                    _selectedItemValue = value;
                    OnPropertyChanged("SelectedItemValue");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        public string Error => this["SelectedItemValue"];

        public string this[string columnName]
        {
            get
            {
                if (columnName == "SelectedItemValue")
                {
                    // Only null counts as missing for a required attribute. Any non-null text goes
                    // on to the length check, which rejects, for example, 41 characters.
                    if (null == SelectedItemValue)
                    {
                        if (IsRequired)
                            return "请选择项";
                    }
                    else if (this.SelectedItemValue.Length > 40)
                        return "属性值长度不能超过40字符";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 属性值的单位
        /// </summary>
        public string SelectedItemUnit
        {
            get => _SelectedItemUnit;
            set
            {
                if (_SelectedItemUnit != value)
                {
                    _SelectedItemUnit = value;
                    OnPropertyChanged("SelectedItemUnit");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        public override IEnumerable<ShopeeAttribute> GetProperties()
        {
            var shopeeAttributes = new List<ShopeeAttribute>();
            // Blank or whitespace-only text produces an empty list.
            if (!string.IsNullOrWhiteSpace(this.SelectedItemValue))
            {
                // The match is on DisplayValueName because that is the text this property holds.
                // Typed text with no match becomes an ad hoc value with Id 0 whose ValueName is
                // the typed text.
                var selected = this.Children.FirstOrDefault(o => o.DisplayValueName == this.SelectedItemValue)
                    ?? new ProductAttrValue() { Id = 0, ValueName = this.SelectedItemValue, DisplayValueName = this.SelectedItemValue };
                var spArry = new ShopeeAttribute
                {
                    AttrId = Id,
                    SelectValues = new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeAttributeValue>(new List<ShopeeAttributeValue>()
                    {
                        new ShopeeAttributeValue()
                        {
                            AttrValueId = selected.Id,
                            AttrValue = selected.ValueName,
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
            var savedProperty = properties.FirstOrDefault(p => p.AttrId == Id);
            if (savedProperty != null)
            {
                if (savedProperty.SelectValues != null
                && savedProperty.SelectValues.Any())
                {
                    foreach (var value in savedProperty.SelectValues)
                    {
                        // Saved entries with a zero id and blank text are ignored.
                        if (value.AttrValueId != 0 || !string.IsNullOrWhiteSpace(value.AttrValue))
                        {
                            // A child must match both the saved Id and one of its two names.
                            var item = this.Children.FirstOrDefault(o => o.Id == value.AttrValueId && (o.ValueName == value.AttrValue || o.DisplayValueName == value.AttrValue));
                            if (item != null)
                            {
                                // The saved unit is written onto the child object itself, so the
                                // change shows wherever that same child instance is used.
                                item.ValueUnit = value.ValueUnit;
                                savedItems.Add(item);
                            }
                            else if (value.AttrValueId == 0)
                            {
                                // A saved entry with id 0 and no matching child is free text, so
                                // it is rebuilt as a new value named by that text. An entry with a
                                // non-zero id and no match is dropped.
                                savedItems.Add(new ProductAttrValue() { DisplayValueName = value.AttrValue, ValueName = value.AttrValue, ValueUnit = value.ValueUnit });
                            }
                        }

                    }
                }
            }
            // Only the first collected entry is used. Its DisplayValueName becomes the text, so a
            // typed value is restored exactly as typed. With no entry, both properties are
            // cleared.
            var firstItem = savedItems.FirstOrDefault();
            if (firstItem != null)
            {
                this.SelectedItemValue = savedItems.FirstOrDefault().DisplayValueName;
                this.SelectedItemUnit = savedItems.FirstOrDefault().ValueUnit;
            }
            else
            {
                this.SelectedItemValue = null;
                this.SelectedItemUnit = null;
            }
        }
    }
}
