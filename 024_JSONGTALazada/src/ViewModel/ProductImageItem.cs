using System;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.ViewModel
{
    /// <summary>
    /// One picture slot of the product's picture list; ValueChanged follows a new picture.
    /// </summary>
    public class ProductImageItem : NotifyPropertyBase
    {
        private LazadaProImage _value;

        public LazadaProImage Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueChanged;

        public bool HasEmpty
        {
            get { return Value == null; }
        }

        public void Clear()
        {
            Value = null;
        }
    }
}
