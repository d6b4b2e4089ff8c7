/*
 * Holds one attribute's values for a category and binds them to Lazada attributes once an
 * attribute option is chosen. Setting SelectedAttributeOption drives the work: Create turns each
 * value into a ValueOptionsAttr carrying the option's product attributes and one blank
 * LazadaAttribute. Each entry's value, used directly or translated through TargetAttrValue, is
 * then looked up among the first product attribute's children. On a match, the name and value are
 * written into the LazadaAttribute and pushed with SetProperties. ValueOptionsAttr carries the
 * per-value data and raises its own change notices.
 */
using JSON.GTA.Lazada.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// 属性选项数据
    /// </summary>
    public class PropertyOptionsAttr : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private List<string> _values;
        private List<ValueOptionsAttr> _valueOptions;
        private AttributeOption _selectedAttributeOption;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Order matters: SelectedAttributeOption is assigned last because its setter reads Values
        /// and TargetAttrValue; assigned earlier, it would find no values and build no options.
        /// </summary>
        public PropertyOptionsAttr(Int64 categoryID, string name, List<string> values, AttributeOption selectedAttributeOption, Dictionary<string, string> targetAttrValue = null)
        {
            CategoryID = categoryID;
            Name = name;
            Values = values;
            // With no map passed, TargetAttrValue stays null, and the selection setter then
            // matches each value directly instead of through the map.
            if(targetAttrValue!= null)
            {
                TargetAttrValue = targetAttrValue;
            }
            SelectedAttributeOption = selectedAttributeOption;
        }

        public Dictionary<string, string> TargetAttrValue { get; set; }

        /// <summary>
        /// 类目ID需要传的
        /// </summary>
        public Int64 CategoryID
        {
            get;
            private set;
        }

        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 属性值，一个属性可以设置多个值
        /// </summary>
        public List<string> Values
        {
            get
            {
                return _values;
            }
            set
            {
                // The comparison is by reference, so editing items inside the same list raises
                // nothing. A new list also raises a SelectedAttributeOption notice, but the value
                // options are not rebuilt here.
                if (_values != value)
                {
                    _values = value;
                    OnPropertyChanged("Values");
                    OnPropertyChanged("SelectedAttributeOption");
                }
            }
        }

        public List<ValueOptionsAttr> ValueOptions
        {
            get
            {
                return _valueOptions;
            }
            set
            {
                if (_valueOptions != value)
                {
                    _valueOptions = value;
                    OnPropertyChanged("ValueOptions");
                }
            }
        }

        public AttributeOption SelectedAttributeOption
        {
            get
            {
                return _selectedAttributeOption;
            }
            set
            {
                // Reference comparison: assigning the same option again does nothing, so nothing
                // is rebuilt or pushed a second time.
                if (_selectedAttributeOption != value)
                {
                    _selectedAttributeOption = value;
                    OnPropertyChanged("SelectedAttributeOption");

                    if (SelectedAttributeOption != null)
                    {
                        //属性选项
                        if (Values != null && Values.Count > 0)
                        {
                            // With no values, ValueOptions keeps whatever it held before, and the
                            // loop below runs over that earlier list.
                            ValueOptions = Create(SelectedAttributeOption, Values);
                        }

                        if (ValueOptions != null && ValueOptions.Count > 0)
                        {
                            foreach (var values in ValueOptions)
                            {
                                // Entries built from an option without product attributes have
                                // nothing to bind to and are skipped.
                                if (values.ProductAttrs.Count == 0)
                                    continue;
                                // Without a map, the raw value must equal a child's Value; for
                                // example, "Red" is pushed only if the first product attribute has
                                // a child whose Value is "Red".
                                if (TargetAttrValue == null)
                                {
                                    // A product attribute without children matches nothing.
                                    var options = values.ProductAttrs[0]?.Children?.FirstOrDefault(o => o.Value == values.Values);
                                    if (options != null)
                                    {
                                        // Only the first product attribute and the first
                                        // LazadaAttribute are used; Create gives every entry
                                        // exactly one LazadaAttribute.
                                        values.LazadaAttribute[0].AttrName = values.ProductAttrs[0].Name;
                                        values.LazadaAttribute[0].AttrValue = values.Values;
                                        values.ProductAttrs[0].SetProperties(values.LazadaAttribute);
                                    }
                                }
                                else
                                {
                                    // A missing key yields a default pair whose Key is null, so
                                    // this tests membership. For example, with the map {"Rot":
                                    // "Red"}, the value "Rot" is looked up as "Red", and AttrValue
                                    // becomes "Red". A value absent from the map stays unbound and
                                    // does not fall back to a direct match.
                                    if (TargetAttrValue.FirstOrDefault(o => o.Key == values.Values).Key != null)
                                    {
                                        var options = values.ProductAttrs[0]?.Children?.FirstOrDefault(o => o.Value == TargetAttrValue[values.Values]?.ToString());
                                        if (options != null)
                                        {
                                            values.LazadaAttribute[0].AttrName = values.ProductAttrs[0].Name;
                                            values.LazadaAttribute[0].AttrValue = TargetAttrValue[values.Values].ToString();
                                            values.ProductAttrs[0].SetProperties(values.LazadaAttribute);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据选中属性生成属性值选项
        /// </summary>
        /// <param name="selectedAttributeOption"></param>
        /// <returns></returns>
        private List<ValueOptionsAttr> Create(AttributeOption selectedAttributeOption, List<string> values)
        {
            // Builds one entry per value, in the same order as the values.
            List<ValueOptionsAttr> valueOptions = new List<ValueOptionsAttr>();
            foreach (var value in values)
            {
                //需要绑定的平台属性
                List<ProductAttr> prodAttr = new List<ProductAttr>();
                if (selectedAttributeOption.ProductAttr != null)
                {
                    foreach (var item in selectedAttributeOption.ProductAttr)
                    {
                        prodAttr.Add(item);
                    }
                }

                // Options with Id -1 or -2 produce no entries, so for the placeholder that Mapping
                // adds the result is empty and nothing gets bound.
                if (selectedAttributeOption.Id != -1 && selectedAttributeOption.Id != -2)
                {
                    // Each entry gets a new list of the option's product attributes behind a
                    // read-only wrapper, plus one blank LazadaAttribute that the selection setter
                    // fills on a match.
                    valueOptions.Add(new ValueOptionsAttr { Values = value, ProductAttrs = new System.Collections.ObjectModel.ReadOnlyCollection<ProductAttr>(prodAttr), LazadaAttribute = new LazadaAttribute[] { new LazadaAttribute() } });
                }
            }

            return valueOptions;
        }
    }

    /// <summary>
    /// Pairs one attribute value with the product attributes it binds to and the LazadaAttribute
    /// array that is filled when a match is found.
    /// </summary>
    public class ValueOptionsAttr : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private LazadaAttribute[] _lazadaAttribute;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 属性值
        /// </summary>
        public string Values { get; set; }

        /// <summary>
        /// 用于绑定到产品属性的值
        /// </summary>
        public LazadaAttribute[] LazadaAttribute
        {
            get
            {
                return _lazadaAttribute;
            }
            set
            {
                // Only replacing the array raises a notice; editing its elements in place, as the
                // selection setter does, raises none.
                if (_lazadaAttribute != value)
                {
                    _lazadaAttribute = value;
                    OnPropertyChanged("LazadaAttribute");
                }
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<ProductAttr> ProductAttrs { get; set; }
    }
}
