/*
 * Wraps one ShopifyImage slot for binding in an image list. Setting Value or HasError raises
 * PropertyChanged only when the new value differs from the old one. HasEmpty reports a null Value,
 * and Clear empties the slot through the Value setter so that listeners are told.
 */
using System.ComponentModel;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.ViewModel
{
    /// <summary>
    /// 产品详情Item
    /// </summary>
    public class ProductImageItem : INotifyPropertyChanged
    {
        private ShopifyImage _value;
        private bool _hasError;
        /// <summary>
        /// 通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached. Both setters check for a change first, so
        /// assigning the same value again raises no event.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public ShopifyImage Value
        {
            get { return this._value; }
            set
            {
                if (this._value != value)
                {
                    this._value = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }
        /// <summary>
        /// 错误状态
        /// </summary>
        public bool HasError
        {
            get { return this._hasError; }
            set
            {
                if (this._hasError != value)
                {
                    this._hasError = value;
                    this.OnPropertyChanged("HasError");
                }
            }
        }
        /// <summary>
        /// ProductImageItem 默认构造函数
        /// </summary>
        public ProductImageItem()
        {
            // The field already starts false, so this assignment raises no event.
            this.HasError = false;
        }
        /// <summary>
        /// 是否为空
        /// </summary>
        public bool HasEmpty
        {
            // Derived from Value and has no PropertyChanged of its own, so a binding to it
            // refreshes only when the binding reads it again.
            get { return this.Value == null; }
        }
        /// <summary>
        /// 清空
        /// </summary>
        internal void Clear()
        {
            // Goes through the setter, so a non-null Value raises "Value". The item itself stays
            // in whatever list holds it.
            this.Value = null;
        }
    }
}
