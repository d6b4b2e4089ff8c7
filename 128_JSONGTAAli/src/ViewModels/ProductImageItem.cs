using System;
using System.ComponentModel;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.ViewModels
{
    /// <summary>
    /// One slot of a product's image list; ValueChanged tells the list when its image is set or cleared.
    /// </summary>
    public class ProductImageItem : INotifyPropertyChanged
    {
        private AliProductImage _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler ValueChanged;

        public AliProductImage Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool HasEmpty => Value == null;

        public void Clear()
        {
            Value = null;
        }
    }
}
