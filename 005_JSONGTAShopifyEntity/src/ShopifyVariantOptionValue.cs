/*
 * Holds one text value of a product option. ShopifyVariantOption creates these when it splits its
 * comma-separated text and joins their values back for display. The single property raises
 * PropertyChanged only when its string actually changes.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Shopify.Entity
{ 
    /// <summary>
    /// 商品选项
    /// </summary>
    public class ShopifyVariantOptionValue : INotifyPropertyChanged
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
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }        
        
        System.String _optionValue;
        /// <summary>
        /// 选项值
        /// </summary>
        public  System.String OptionValue
        {
            get { return _optionValue; }
            set
            {
                // Strings compare by value, so assigning equal text, or null over null, raises no
                // event.
                if (_optionValue != value)
                {
                    _optionValue = value;
                    OnPropertyChanged("OptionValue");
                }
            }
        }
    }
}
