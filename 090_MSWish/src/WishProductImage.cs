/*
 * Describes one product image by its URI and a watermark flag. Both properties are auto-properties
 * that never call OnPropertyChanged, so the event fires only if a derived class calls the virtual
 * method. WishProduct.SmallMainImage may rewrite ImageUri in place.
 */
using System;
using System.ComponentModel;

namespace MS.Wish
{
    public class WishProductImage : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public string ImageUri { get; set; }
        public bool IsWatermark { get; set; }
    }
}
