/*
 * Holds a set of chosen Children for a multi-select attribute, with one unit shared by all of
 * them. It converts the set to and from a single ShopeeAttribute holding several values. The
 * selection is set by assigning SelectedItems directly, by a ValuesMapping that picks children by
 * name, or by SetProperties reading saved records. Each of these paths replaces the whole list.
 * The SelectedItems setter raises PropertyChanged and OnValueChanged only when a different list
 * object is assigned.
 */
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 多选框格式的属性
    /// </summary>
    public class ProductAttrNameForMultipleSelect : ProductAttrName, IDataErrorInfo
    {
        private ReadOnlyCollection<CaptureAttrValueMapping> _valuesMapping;
        private string _SelectedItemUnit;
        /// <summary>
        /// The list starts empty, but SetProperties can later set it to null.
        /// </summary>
        private List<ProductAttrValue> _selectedItems = new List<ProductAttrValue>();

        /// <summary>
        /// 初始化 <see cref="ProductAttrNameForMultipleSelect"/> 类的新实例
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="name">NameKey</param>
        public ProductAttrNameForMultipleSelect(long id, string name, bool isRequired) : base(id, name, isRequired) { }

        /// <summary>
        /// 指示显示框的输入类型
        /// </summary>
        public override AttributeInputType InputType => AttributeInputType.MULTIPLE_SELECT;
        /// <summary>
        /// 多选项的属性值集合
        /// </summary>
        public List<ProductAttrValue> SelectedItems
        {
            get => _selectedItems;
            set
            {
                // List references are compared, so adding to or removing from the current list in
                // place raises no notification. To be noticed, a caller must assign a new list.
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                    OnPropertyChanged("SelectedItems");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }
        public ReadOnlyCollection<CaptureAttrValueMapping> ValuesMapping
        {
            get => _valuesMapping;
            set
            {
                if (_valuesMapping != value)
                {
                    _valuesMapping = value;
                    OnPropertyChanged("ValuesMapping");
                    // Matching reads Children at the moment of assignment, so Children must
                    // already be filled, and the setter runs again only when a different
                    // collection is assigned. When value does not pass IsEmptyAndGreaterThanZero,
                    // SelectedItems is left as it was.
                    if (value.IsEmptyAndGreaterThanZero())
                    {
                        List<ProductAttrValue> pAttrValues = new List<ProductAttrValue>();
                        foreach (var item in value)
                        {
                            if (!item.TargeAttrValueName.IsEmpty())
                            {
                                // Matching is on ValueName only and takes the first child with
                                // that name. Mapping order is kept, so two mappings naming the
                                // same child add it twice.
                                var pAttr = this.Children
                             .FirstOrDefault(s => s.ValueName == item.TargeAttrValueName);
                                // If no child has that name, nothing is added for this mapping.
                                if (pAttr != null)
                                    pAttrValues.Add(pAttr);
                            }
                        }
                        this.SelectedItems = pAttrValues;
                    }
                }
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
            // Nothing is emitted unless SelectedItems passes IsEmptyAndGreaterThanZero.
            if (SelectedItems.IsEmptyAndGreaterThanZero())
            {
                var atrray = new ShopeeAttribute
                {
                    AttrId = Id
                };
                var selectValues = new List<ShopeeAttributeValue>();
                foreach (var item in this.SelectedItems)
                {
                    // Every value gets the same SelectedItemUnit because only one unit is held for
                    // the whole set. For example, three items with unit "cm" yield three values,
                    // each with "cm".
                    selectValues.Add(new ShopeeAttributeValue()
                    {
                        AttrValueId = item.Id,
                        AttrValue = item.ValueName,
                        ValueUnit = this.SelectedItemUnit
                    });
                }
                atrray.SelectValues = new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeAttributeValue>(selectValues);

                shopeeAttributes.Add(atrray);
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
                    foreach (var item in savedProperty.SelectValues)
                    {
                        // A saved value is used only if a child matches its Id and either name.
                        // Unmatched values, including free text, are dropped.
                        if (item.AttrValueId != 0 || !string.IsNullOrWhiteSpace(item.AttrValue))
                        {
                            var param = Children.FirstOrDefault(o => o.Id == item.AttrValueId && (o.ValueName == item.AttrValue || o.DisplayValueName == item.AttrValue));
                            if (param != null)
                            {
                                savedItems.Add(param);
                            }

                        }
                    }
                }
                // The unit is taken from the first matched child's ValueUnit, and the units in the
                // saved record are not read. When nothing matches, or no saved attribute has this
                // Id, both properties are set to null.
                if (savedItems.Count > 0)
                {
                    this.SelectedItems = savedItems;
                    this.SelectedItemUnit = this.SelectedItems.FirstOrDefault().ValueUnit;
                }
                else
                {
                    this.SelectedItems = null;
                    this.SelectedItemUnit = null;
                }
            }
            else
            {
                this.SelectedItems = null;
                this.SelectedItemUnit = null;
            }




        }

        public string this[string columnName]
        {
            get
            {
                // Only the SelectedItems column is checked. A null or empty list is an error only
                // when IsRequired.
                if (columnName == "SelectedItems")
                {
                    if (this.SelectedItems?.Any() != true)
                    {
                        if (IsRequired)
                            return "请选择项";
                    }
                }
                return string.Empty;
            }
        }

        public string Error => this.GetError();

    }
}
