/*
 * Works like the plain multi-select attribute, with one shared unit and the same ValuesMapping and
 * validation rules, but it also accepts saved free-text values. When SetProperties finds a saved
 * value with id 0 that no child matches, it creates a new ProductAttrValue and adds it to a copy
 * of Children. It selects that new value and then replaces Children with the extended copy.
 * GetProperties later writes such entries out with Id 0 and their text as ValueName.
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
    /// 多选ComboBox框格式的属性
    /// </summary>
    public class ProductAttrNameForMultipleSelectComboBox : ProductAttrName, IDataErrorInfo
    {
        private ReadOnlyCollection<CaptureAttrValueMapping> _valuesMapping;
        private string _SelectedItemUnit;
        private List<ProductAttrValue> _selectedItems = new List<ProductAttrValue>();

        /// <summary>
        /// 初始化 <see cref="ProductAttrNameForMultipleSelectComboBox"/> 类的新实例
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="name">NameKey</param>
        public ProductAttrNameForMultipleSelectComboBox(long id, string name, bool isRequired) : base(id, name, isRequired) { }

        /// <summary>
        /// 指示显示框的输入类型
        /// </summary>
        public override AttributeInputType InputType => AttributeInputType.MULTIPLE_SELECT_COMBO_BOX;
        /// <summary>
        /// 多选项的属性值集合
        /// </summary>
        public List<ProductAttrValue> SelectedItems
        {
            get => _selectedItems;
            set
            {
                // List references are compared, so in-place edits to the current list raise
                // nothing.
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
                    // Same mapping rule as the plain multi-select. A name with no matching child
                    // is skipped.
                    if (value.IsEmptyAndGreaterThanZero())
                    {
                        List<ProductAttrValue> pAttrValues = new List<ProductAttrValue>();
                        foreach (var item in value)
                        {
                            if (!item.TargeAttrValueName.IsEmpty())
                            {
                                // Children is read when the mapping is assigned, matching by
                                // ValueName. Entries that SetProperties adds to Children are seen
                                // only by mappings assigned after that.
                                var pAttr = this.Children
                             .FirstOrDefault(s => s.ValueName == item.TargeAttrValueName);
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
            // Nothing is emitted unless SelectedItems passes IsEmptyAndGreaterThanZero. Otherwise
            // one attribute holds one value per item, and all of them share the single unit.
            if (SelectedItems.IsEmptyAndGreaterThanZero())
            {
                var atrray = new ShopeeAttribute
                {
                    AttrId = Id
                };
                var selectValues = new List<ShopeeAttributeValue>();
                foreach (var item in this.SelectedItems)
                {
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
                // Children is a read-only collection, so new entries go into this mutable copy.
                // Lookups below search the growing copy, so free text added earlier in the loop
                // can be matched by later entries.
                var childrenList = Children.ToList();
                if (savedProperty.SelectValues != null
                    && savedProperty.SelectValues.Any())
                {
                    foreach (var item in savedProperty.SelectValues)
                    {
                        if (item.AttrValueId != 0 || !string.IsNullOrWhiteSpace(item.AttrValue))
                        {
                            // For example, take two saved entries with id 0 and text "A" and no
                            // child named "A". The first creates and appends a new value, and the
                            // second finds that value in the copy. SelectedItems then holds the
                            // same object twice, while Children gains it only once.
                            var param = childrenList.FirstOrDefault(o => o.Id == item.AttrValueId && (o.ValueName == item.AttrValue || o.DisplayValueName == item.AttrValue));
                            // Only id 0 marks free text; an entry with a non-zero id and no match
                            // is dropped.
                            if (item.AttrValueId == 0 && param == null)
                            {
                                var p = new ProductAttrValue() { DisplayValueName = item.AttrValue, ValueName = item.AttrValue, ValueUnit = item.ValueUnit };
                                childrenList.Add(p);
                                savedItems.Add(p);
                                
                            }
                            else if(param!=null)
                            {
                                savedItems.Add(param);
                            }

                        }
                    }
                }
                // Children is replaced before SelectedItems is assigned, so the new entries are
                // already among Children when SelectedItems raises its notifications. Children is
                // replaced even when nothing was added.
                this.Children = new ReadOnlyCollection<ProductAttrValue>(childrenList);
                if (savedItems.Count > 0)
                {
                    this.SelectedItems = savedItems;
                    // The unit comes from the first selected item's ValueUnit. For a created entry
                    // that is the saved unit; for a matched child it is the child's own unit.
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
                // Without a saved attribute for this Id, Children is left untouched.
                this.SelectedItems = null;
                this.SelectedItemUnit = null;
            }




        }

        public string this[string columnName]
        {
            get
            {
                // Only SelectedItems is validated, and a null or empty list fails only when
                // IsRequired.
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
