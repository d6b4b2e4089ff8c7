/*
 * Pairs an image URL with an image type. Url raises PropertyChanged only when the new text differs
 * from the stored one, while ImageType is a plain auto-property that raises nothing.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceMarketImageInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// The event's explicit add and remove accessors store subscribers in this field.
        /// NonSerialized excludes the field from binary serialization, so handlers are not written
        /// out with the object.
        /// </summary>
        [NonSerialized()]
        PropertyChangedEventHandler _propertyChanged;
        string _url;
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
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                if (_url != value)
                {
                    _url = value;
                    OnPropertyChanged("Url");
                }
            }
        }

        public ChoiceMarketImageType ImageType { get; set; }
    }
}
