/*
 * Wraps one AriseProductImage slot so a bound view can track it. Setting Value to a different
 * reference raises PropertyChanged for "Value" and then the plain ValueChanged event. HasError is
 * a separate flag with its own change notification. An empty slot is a null Value, which HasEmpty
 * reports and Clear produces.
 */
using System;
using System.ComponentModel;

using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.Controls
{
    public class ProductImageItem : INotifyPropertyChanged
    {
        private AriseProductImage _value;
        private bool _hasError;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public AriseProductImage Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The comparison uses the != operator on the entity, so assigning the same object
                // again raises neither event.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                    // ValueChanged is raised after PropertyChanged, so by the time it runs the
                    // binding notification for "Value" has already gone out.
                    OnValueChanged();
                }
            }
        }

        public bool HasError
        {
            get
            {
                return _hasError;
            }
            set
            {
                if (_hasError != value)
                {
                    _hasError = value;
                    OnPropertyChanged("HasError");
                }
            }
        }

        public ProductImageItem()
        {
            // The field already defaults to false, so this assignment raises no notification.
            HasError = false;
        }

        public event EventHandler ValueChanged;

        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        public bool HasEmpty
        {
            get
            {
                return Value == null;
            }
        }

        internal void Clear()
        {
            Value = null;
        }
    }
}
