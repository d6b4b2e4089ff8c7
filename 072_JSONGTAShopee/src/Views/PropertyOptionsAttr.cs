/*
 * Maps a list of source attribute values onto a chosen target attribute and pre-fills a selection
 * for each value where it can. AttributeOption.Mapping builds the options a user picks from: two
 * placeholder entries with ids -1 and -2, then one entry per recognised ProductAttr subtype.
 * Assigning a different option to PropertyOptionsAttr.SelectedAttributeOption runs Create. Create
 * builds one ValueOptionsAttr row per source value, each with its own copies of the option's
 * ProductAttr entries. The setter then fills each row's ShopeeAttribute either by exact name match
 * or through the TargetAttrValue lookup. Values and TargetAttrValue must already be set when the
 * option is assigned, because the setter reads both.
 */
using JSON.GTA.Shopee.Entity;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Shopee.Views
{
    public class PropertyOptionsAttr : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// SelectedAttributeOption is assigned last on purpose: its setter builds rows from Values
        /// and TargetAttrValue, so they must be set first. A null option builds nothing.
        /// </summary>
        public PropertyOptionsAttr(long categoryID, string name, List<string> values, AttributeOption selectedAttributeOption,Dictionary<string, string> targetAttrValue = null)
        {
            this.CategoryID = categoryID;
            this.Name = name;
            this.Values = values;
            // When no mapping is passed, TargetAttrValue stays null, and the setter falls back to
            // matching source values against child names directly.
            if (targetAttrValue != null)
            {
                TargetAttrValue = targetAttrValue;
            }
            this.SelectedAttributeOption = selectedAttributeOption;
        }

        /// <summary>
        /// Keys are source values and values are target value names. For example, with {"L":
        /// "Large"}, the row for "L" gets AttrValue "Large", but only if a child named "Large"
        /// exists.
        /// </summary>
        public Dictionary<string, string> TargetAttrValue { get; set; }

        public long CategoryID { get; private set; }

        public string Name { get; set; }

        private List<string> _values;
        public List<string> Values
        {
            get
            {
                return this._values;
            }
            set
            {
                // This compares references, so replacing the contents of the same list instance
                // raises no notification.
                if (this._values != value)
                {
                    this._values = value;
                    this.OnPropertyChanged("Values");

                    // This only notifies bindings. The rows in ValueOptions are rebuilt only when
                    // SelectedAttributeOption is assigned a different instance.
                    OnPropertyChanged("SelectedAttributeOption");

                }
            }
        }

        private List<ValueOptionsAttr> _valueOptions;
        public List<ValueOptionsAttr> ValueOptions
        {
            get
            {
                return this._valueOptions;
            }
            set
            {
                if (this._valueOptions != value)
                {
                    this._valueOptions = value;
                    this.OnPropertyChanged("ValueOptions");
                }
            }
        }


        private AttributeOption _selectedAttributeOption;
        public AttributeOption SelectedAttributeOption
        {
            get
            {
                return this._selectedAttributeOption;
            }
            set
            {
                // Re-assigning the same option instance is a no-op, so existing rows and their
                // selections are kept.
                if (this._selectedAttributeOption != value)
                {
                    _selectedAttributeOption = value;
                    OnPropertyChanged("SelectedAttributeOption");
                    if (SelectedAttributeOption != null)
                    {
                        // If Values is null or empty, ValueOptions keeps its previous list, and
                        // the loop below works on those rows. For placeholder options (-1, -2),
                        // Create returns an empty list, so the loop is skipped.
                        if ((Values != null) && (Values.Count > 0))
                        {
                            ValueOptions = Create(SelectedAttributeOption, Values);
                        }
                        if ((ValueOptions != null) && ValueOptions.Count > 0)
                        {
                            foreach (var values in ValueOptions)
                            {
                                // A fresh list is created per row, so each row's SelectValues
                                // holds only its own value.
                                List<ShopeeAttributeValue> shopeeAttributeValue = new List<ShopeeAttributeValue>();
                                // Without a mapping table, a row is pre-filled only when the
                                // source value matches a child's ValueName exactly. The
                                // SelectValues list then holds that source value.
                                if(TargetAttrValue == null)
                                {
                                    // Each row is expected to have at least one ProductAttr, since
                                    // index 0 is read. Options built by Mapping carry exactly one.
                                    // The ?. guards only against a null element.
                                    if (values.ProductAttrs[0]?.Children.FirstOrDefault(o => o.ValueName == values.Values) != null)
                                    {
                                        shopeeAttributeValue.Add(new ShopeeAttributeValue()
                                        {
                                            AttrValue = values.Values
                                        });
                                       
                                        // Only the single ShopeeAttribute that Create placed in
                                        // each row is filled. Each row has its own ProductAttr
                                        // copy, so SetProperties targets that row only.
                                        values.ShopeeAttribute[0].AttrId = values.ProductAttrs[0].Id;
                                        values.ShopeeAttribute[0].SelectValues = new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeAttributeValue>(shopeeAttributeValue);
                                        values.ProductAttrs[0].SetProperties(values.ShopeeAttribute);
                                    }
                                }
                                else if(TargetAttrValue.FirstOrDefault(o => o.Key == values.Values).Key != null)
                                {
                                    // AttrValue takes the mapped target name before the child
                                    // check. If no child has that name, the list is discarded and
                                    // the row stays unfilled.
                                    shopeeAttributeValue.Add(new ShopeeAttributeValue()
                                    {
                                        AttrValue = TargetAttrValue.FirstOrDefault(o => o.Key == values.Values).Value
                                    });
                                    // The indexer is used here because the key was just found. For
                                    // example, a source value "L" mapped to "Large" is checked
                                    // against children named "Large".
                                    if (values.ProductAttrs[0]?.Children.FirstOrDefault(o => o.ValueName == TargetAttrValue[values.Values]?.ToString()) != null)
                                    {

                                        values.ShopeeAttribute[0].AttrId = values.ProductAttrs[0].Id;
                                        values.ShopeeAttribute[0].SelectValues = new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeAttributeValue>(shopeeAttributeValue);
                                        values.ProductAttrs[0].SetProperties(values.ShopeeAttribute);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row per source value, in input order; duplicate values give duplicate rows,
        /// and an empty list gives no rows. Each recognised ProductAttr subtype is copied with its
        /// Id, Name, IsRequired, Children and AttributeUnit, so copies share the same Children and
        /// AttributeUnit references. ProductAttr entries of any other type are skipped.
        /// </summary>
        private List<ValueOptionsAttr> Create(AttributeOption selectedAttributeOption, List<string> values)
        {
            List<ValueOptionsAttr> valueOptions = new List<ValueOptionsAttr>();
            foreach (var value in values)
            {
                List<ProductAttr> attrList = new List<ProductAttr>();
                if (selectedAttributeOption.ProductAttr != null)
                {
                    foreach (var item in selectedAttributeOption.ProductAttr)
                    {
                        if (item is ProductAttrNameForDropDown)
                        {
                            var attr = item as ProductAttrNameForDropDown;
                            var copy = new ProductAttrNameForDropDown(item.Id, item.Name, attr.IsRequired)
                            {
                                Children = attr.Children,
                                AttributeUnit = attr.AttributeUnit
                            };
                            attrList.Add(copy);
                        }
                        else if (item is ProductAttrNameForInput)
                        {
                            var attr = item as ProductAttrNameForInput;
                            var copy = new ProductAttrNameForInput(item.Id, item.Name, attr.IsRequired, attr.AttributeType)
                            {
                                Children = attr.Children,
                                AttributeUnit = attr.AttributeUnit
                            };
                            attrList.Add(copy);
                        }
                        else if (item is ProductAttrNameForListBox)
                        {
                            var attr = item as ProductAttrNameForListBox;
                            var copy = new ProductAttrNameForListBox(item.Id, item.Name, attr.IsRequired)
                            {
                                Children = attr.Children,
                                AttributeUnit = attr.AttributeUnit
                            };
                            attrList.Add(copy);
                        }
                        else if (item is ProductAttrNameForMultipleSelect)
                        {
                            var attr = item as ProductAttrNameForMultipleSelect;
                            var copy = new ProductAttrNameForMultipleSelect(item.Id, item.Name, attr.IsRequired)
                            {
                                Children = attr.Children,
                                AttributeUnit = attr.AttributeUnit
                            };
                            attrList.Add(copy);
                        }
                        else if (item is ProductAttrNameForMultipleSelectComboBox)
                        {
                            var attr = item as ProductAttrNameForMultipleSelectComboBox;
                            var copy = new ProductAttrNameForMultipleSelectComboBox(item.Id, item.Name, attr.IsRequired)
                            {
                                Children = attr.Children,
                                AttributeUnit = attr.AttributeUnit
                            };
                            attrList.Add(copy);
                        }
                    }
                }
                // The placeholder options -1 and -2 produce no rows, even though their copies were
                // built above. As a result, Create returns an empty list for them.
                if(selectedAttributeOption.Id != -1 && selectedAttributeOption.Id != -2)
                {
                    // Every row starts with a one-element ShopeeAttribute array, which the
                    // SelectedAttributeOption setter fills at index 0.
                    valueOptions.Add(new ValueOptionsAttr()
                    {
                        Values = value,
                        ProductAttrs = new System.Collections.ObjectModel.ReadOnlyCollection<ProductAttr>(attrList),
                        ShopeeAttribute = new ShopeeAttribute[] { new ShopeeAttribute() }
                    });
                }
            }
            return valueOptions;
        }
    }

    /// <summary>
    /// Holds one row of the mapping: a single source value, the row's own copies of the target
    /// attributes, and the ShopeeAttribute that receives the pre-filled selection.
    /// </summary>
    public class ValueOptionsAttr : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Holds one source value string, despite the plural name.
        /// </summary>
        public string Values { get; set; }

        private ShopeeAttribute[] _shopeeAttribute;
        public ShopeeAttribute[] ShopeeAttribute
        {
            get
            {
                return this._shopeeAttribute;
            }
            set
            {
                if (this._shopeeAttribute != value)
                {
                    this._shopeeAttribute = value;
                    this.OnPropertyChanged("ShopeeAttribute");
                }
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<ProductAttr> ProductAttrs { get; set; }
    }

    /// <summary>
    /// Represents one selectable target attribute. The parameterless constructor leaves Id at 0 and
    /// Name and ProductAttr null.
    /// </summary>
    public class AttributeOption : INotifyPropertyChanged
    {
        public AttributeOption()
        {

        }
        public AttributeOption(string name, long id, AttributeInputType inputType, bool isRequired, ProductAttr productAttr = null)
        {
            this.Name = name;
            this.Id = id;
            this.InputType = inputType;
            this.IsRequired = isRequired;
            // Placeholders from Mapping pass no attribute, so their ProductAttr stays null and
            // Create copies nothing for them.
            if (productAttr != null)
            {
                this.ProductAttr = new ProductAttr[] { productAttr };
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ProductAttr[] ProductAttr { get; set; }

        public bool IsRequired { get; set; }

        public long Id { get; private set; }

        public string Name { get; private set; }

        public AttributeInputType InputType { get; private set; }

        /// <summary>
        /// Uses no instance state. The result always starts with the two placeholders at index 0
        /// and 1, followed by one option per recognised ProductAttr, in input order. For example,
        /// three recognised attributes give five options. A null productAttr throws when
        /// enumerated.
        /// </summary>
        public List<AttributeOption> Mapping(ProductAttr[] productAttr)
        {
            List<AttributeOption> attrOptionsList = new List<AttributeOption>();
            // The ids -1 and -2 are the values Create checks to suppress rows for these two
            // entries.
            attrOptionsList.Add(new AttributeOption("转化成描述内容", -1, AttributeInputType.DropDown, false));
            attrOptionsList.Add(new AttributeOption("无效属性", -2, AttributeInputType.DropDown, false));
            foreach (var item in productAttr)
            {
                if (item is ProductAttrNameForDropDown)
                {
                    var attr = item as ProductAttrNameForDropDown;
                    // The original ProductAttr is passed in, so Create later copies from it and
                    // never edits it.
                    attrOptionsList.Add(new AttributeOption(item.Name, item.Id, item.InputType, attr.IsRequired,item));
                }
                else if (item is ProductAttrNameForInput)
                {
                    var attr = item as ProductAttrNameForInput;
                    attrOptionsList.Add(new AttributeOption(item.Name, item.Id, item.InputType, attr.IsRequired, item));
                }
                else if (item is ProductAttrNameForListBox)
                {
                    var attr = item as ProductAttrNameForListBox;
                    attrOptionsList.Add(new AttributeOption(item.Name, item.Id, item.InputType, attr.IsRequired, item));
                }
                else if (item is ProductAttrNameForMultipleSelect)
                {
                    var attr = item as ProductAttrNameForMultipleSelect;
                    attrOptionsList.Add(new AttributeOption(item.Name, item.Id, item.InputType, attr.IsRequired, item));
                }
                else if (item is ProductAttrNameForMultipleSelectComboBox)
                {
                    var attr = item as ProductAttrNameForMultipleSelectComboBox;
                    attrOptionsList.Add(new AttributeOption(item.Name, item.Id, item.InputType, attr.IsRequired, item));
                }
            }
            return attrOptionsList;
        }
    }
}
