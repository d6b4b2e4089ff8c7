/*
 * Holds one product attribute (label, name, value and error text) whose setters notify listeners,
 * plus a plain id and name pair for brands. LazadaAttribute raises PropertyChanged only when a new
 * value differs from the stored one, so assigning the same string again sends nothing.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Lazada.Entity
{
    [Serializable]
    public class LazadaAttribute : INotifyPropertyChanged
    {
        /// <summary>
        /// The handler list is marked NonSerialized, so serializing an attribute skips the objects
        /// subscribed to it. A deserialized copy starts with no subscribers.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The explicit add and remove accessors store handlers in the non-serialized field above.
        /// A field-like event would instead get a generated backing field that is serialized with
        /// the object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Invokes every attached handler with this instance as sender and the given property name.
        /// It does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _label;

        public string Label
        {
            get { return _label; }
            set
            {
                // String != compares contents, so an equal string from another source raises no
                // event. Null replaced by null also raises nothing.
                if (_label != value)
                {
                    _label = value;
                    OnPropertyChanged("Label");
                }
            }
        }

        private string _attrName;

        public string AttrName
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

        private string _attrValue;

        public string AttrValue
        {
            get { return _attrValue; }
            set
            {
                if (_attrValue != value)
                {
                    _attrValue = value;
                    OnPropertyChanged("AttrValue");
                }
            }
        }

        private string _error;

        public string Error
        {
            get { return _error; }
            set
            {
                if (_error != value)
                {
                    _error = value;
                    OnPropertyChanged("Error");
                }
            }
        }
    }

    /// <summary>
    /// Brand id and name are set through the constructor. Both setters stay public, and changing
    /// them raises no notification.
    /// </summary>
    public class LazadaBrandInfos
    {
        public LazadaBrandInfos(long id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        public string Name
        {
            get;
            set;
        }

        public long Id
        {
            get;
            set;
        }
    }
}
