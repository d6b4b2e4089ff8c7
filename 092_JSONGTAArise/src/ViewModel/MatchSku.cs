/*
 * Links a group of collected product properties to a platform SKU attribute and builds the value
 * rows to match. Setting SelectProperty sorts the properties by PropertyName. If
 * IsEmptyAndGreaterThanZero holds for both that list and PriceSkuList, it rebuilds Values with one
 * MatchSkuValue per combination of the properties' comma-separated values; otherwise Values
 * becomes null. PriceSkuList and AttrName are read only at that moment, so set them before
 * SelectProperty; changing them later does not rebuild Values. Each setter raises PropertyChanged
 * only when the new value differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.CaptureData;
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.ViewModel
{
    public class MatchSku : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _name;
        /// <summary>
        /// Sku名
        /// </summary>
        public string Name { get
        {
            return _name;
        }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private ProductAttrNameForSku _attrName;
        /// <summary>
        /// 平台Sku属性
        /// </summary>
        public ProductAttrNameForSku AttrName
        {
            get { return _attrName; }
            set
            {
                if (_attrName != value)
                {
                    _attrName = value;
                    OnPropertyChanged("AttrName");
                }
            }
        }

        private ProductProperty[] _productPropertys;
        /// <summary>
        /// 采集到的产品属性
        /// </summary>
        public ProductProperty[] ProductPropertys
        {
            get
            {
                return _productPropertys;
            }
            set
            {
                if (_productPropertys != value)
                {
                    _productPropertys = value;
                    OnPropertyChanged("ProductPropertys");
                }
            }
        }


        private ProductProperty[] _selectProperty;
        /// <summary>
        /// 选中产品属性
        /// </summary>
        public ProductProperty[] SelectProperty
        {
            get
            {
                return _selectProperty;
            }
            set
            {
                if (_selectProperty != value)
                {
                    // value must not be null, because OrderBy throws on a null source. Sorting
                    // fixes the column order of every row: selected [Size, Color] becomes [Color,
                    // Size], so a row reads "Red,L". A new sorted array is stored, so assigning
                    // the same array again still differs by reference and rebuilds Values.
                    _selectProperty = value.OrderBy(o=>o.PropertyName).ToArray();
                    OnPropertyChanged("SelectProperty");
                    if (SelectProperty.IsEmptyAndGreaterThanZero() && PriceSkuList.IsEmptyAndGreaterThanZero())
                    {
                        // ls gets one list per selected property, built from that property's value
                        // count; each entry of Result is then used as an index list, with item[p]
                        // picking from property p's split values.
                        List<List<int>> ls = new List<List<int>>();
                        foreach (var item in SelectProperty)
                        {
                            //1 转成需要的大小的集合 
                            ls.Add(CaptureBLL.Conversion(item.PropertyValueName.Split(',').Count()));
                        }
                        //返回所有元素都出现一次的集合 
                        var Result = CaptureBLL.AllCombinationsOf(ls);
                        var values = new List<MatchSkuValue>();

                        foreach (var item in Result)
                        {
                            List<string> sxValue = new List<string>();
                            List<string> sxName = new List<string>();
                            AriseProductImage customImage = null;
                            for (int p = 0; p < ls.Count; p++)
                            {
                                // Example: with Color "Red,Blue" and Size "S,M", an item of [1,0]
                                // picks "Blue" here and then "S", giving the row "Blue,S".
                                var selectValue = this.SelectProperty[p].PropertyValueName.Split(',').ToArray()[item[p]];
                                sxName.Add(this.SelectProperty[p].PropertyName);
                                sxValue.Add(selectValue);
                                // Property names are matched ignoring case through ToLower, but
                                // values must match exactly; only the first price SKU that matches
                                // is used.
                                var sku = PriceSkuList.FirstOrDefault(u => u.SkuPropertyList.Contains(i => i.PropertyName.ToLower() == this.SelectProperty[p].PropertyName.ToLower() && i.PropertyValueName == selectValue));
                                // The same property is looked up again inside the found SKU to get
                                // its AttrValueImage; the null-conditional chain yields null when
                                // no SKU or property matched.
                                var skuOneImage = sku?.SkuPropertyList?.FirstOrDefault(i => i.PropertyName.ToLower() == this.SelectProperty[p].PropertyName.ToLower() && i.PropertyValueName == selectValue)?.AttrValueImage;
                                if (skuOneImage != null)
                                {
                                    // Images are taken only when the platform attribute allows
                                    // customised pictures; a null AttrName counts as not allowed.
                                    // Since every property is checked, a later property's image
                                    // replaces an earlier one.
                                    if (this.AttrName?.CustomizedPic ?? false)
                                    {
                                        customImage = AriseProductImage.Create(skuOneImage);
                                    }
                                }
                            }
                            // Value and OldValue start equal, and OldName joins the property names
                            // in the same sorted order. With no platform attribute, AttrName is
                            // the joined property names and AttrId is -1.
                            values.Add(new MatchSkuValue() { Value = string.Join(",", sxValue), OldValue = string.Join(",", sxValue), OldName = string.Join(",", sxName), CustomImage = customImage, AttrName = this.AttrName == null ? string.Join(",", this.SelectProperty.Select(o => o.PropertyName)) : this.AttrName.Name, AttrId = this.AttrName == null ?-1: this.AttrName.Id });
                        }
                        this.Values = new ObservableCollection<MatchSkuValue>(values);
                    }
                    else
                    {
                        // Either list failing the check clears Values rather than leaving stale
                        // rows.
                        this.Values = null;
                    }
                }
            }
        }
        private ObservableCollection<MatchSkuValue> _values;
        /// <summary>
        /// 匹配产品属性
        /// </summary>
        public ObservableCollection<MatchSkuValue> Values
        {
            get
            {
                return _values;
            }
            set
            {
                if (_values != value)
                {
                    _values = value;
                    OnPropertyChanged("Values");
                }
            }
        }

        private SkuPriceProperty[] _priceSkuList;
        /// <summary>
        /// 价格Sku
        /// </summary>
        public SkuPriceProperty[] PriceSkuList 
        {
            get
            {
                return _priceSkuList;
            }
            set
            {
                // Changing the price list only notifies; the rows in Values stay as they were
                // until SelectProperty is set again.
                if (_priceSkuList != value)
                {
                    _priceSkuList = value;
                    OnPropertyChanged("PriceSkuList");
                }
            }
        }
    }
}
