/*
 * Models one product option for data binding: its number, its name and a read-only list of values.
 * Each setter raises PropertyChanged only when the new value differs. OptionValue is a
 * comma-joined text view of OptionValues. Setting OptionValue splits the text into new
 * ShopifyVariantOptionValue objects and replaces the whole collection. The IDataErrorInfo members
 * report no errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using JSON.GTA.ComponentModel;

namespace JSON.GTA.Shopify.Entity
{ 
    /// <summary>
    /// 商品选项
    /// </summary>
    public class ShopifyVariantOption : INotifyPropertyChanged,IDataErrorInfo
    {
        /// <summary>
        /// 属性修改完成后激发的事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 供派生类调用,激发‘属性修改完成后’的事件
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the handler is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }        
        
        System.String _optionNumber;
        /// <summary>
        /// 选项序号
        /// </summary>
        public  System.String OptionNumber
        {
            get { return _optionNumber; }
            set
            {
                // Strings compare by value, so assigning the same text raises nothing.
                if (_optionNumber != value)
                {
                    _optionNumber = value;
                    OnPropertyChanged("OptionNumber");
                }
            }
        }
        
        System.String _optionName;
        /// <summary>
        /// 选项名称
        /// </summary>
        [TranslateAble]
        public  System.String OptionName
        {
            get { return _optionName; }
            set
            {
                if (_optionName != value)
                {
                    _optionName = value;
                    OnPropertyChanged("OptionName");
                }
            }
        }
        
        ReadOnlyCollection<ShopifyVariantOptionValue> _optionValues;
        /// <summary>
        /// 选项值
        /// </summary>
        public  ReadOnlyCollection<ShopifyVariantOptionValue>   OptionValues
        {
            get { return _optionValues; }
            set
            {
                // Compares references only, so a new collection with equal items still raises a
                // change. Changes to the items themselves are not seen here.
                if (!object.ReferenceEquals(_optionValues,value))
                {
                    _optionValues = value;
                    OnPropertyChanged("OptionValues");
                }
            }
        }

        /// <summary>
        /// Used only to detect changes in the setter; the getter never reads it.
        /// </summary>
        System.String _optionValue;
        /// <summary>
        /// 相对于OptionValues的重载，易于界面直接绑定
        /// </summary>
        [JsonIgnoreAttribute]
        public String OptionValue
        {
            get
            {
                if (OptionValues != null)
                {
                    // Rebuilt on each read, so values "S" and "M" give "S,M". A null collection
                    // gives null rather than an empty string.
                    return string.Join(",", OptionValues.Select(s => s.OptionValue));
                }
                return null;
            }
            set
            {
                // Compares with the last text assigned, not with the getter's result. If
                // OptionValues was replaced directly, setting the earlier text again is skipped.
                if (_optionValue != value)
                {
                    _optionValue = value;
                    OnPropertyChanged("OptionValue");
                    // Null, empty or whitespace-only text clears OptionValues.
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        var list = new List<ShopifyVariantOptionValue>();
                        // Splits on both the ASCII and the full-width comma, without trimming, and
                        // keeps empty pieces: "S， M," gives "S", " M" and "".
                        foreach (var optionValue in value.Split(new[] { ',', '，' }))
                        {
                            list.Add(new ShopifyVariantOptionValue() { OptionValue = optionValue });
                        }
                        // Replacing the collection raises OptionValues after OptionValue has
                        // already been raised.
                        OptionValues = new ReadOnlyCollection<ShopifyVariantOptionValue>(list);
                    }
                    else
                        OptionValues = null;
                }
            }
        }
    #region IDataErrorInfo
    /// <summary>
    /// Returns an empty string for every column, so bound controls never show a validation error.
    /// </summary>
    public string this[string columnName]
    {
        get { return String.Empty; }
    }

        public string Error
        {
            get { return String.Empty; }
        }
        #endregion

    }
}
