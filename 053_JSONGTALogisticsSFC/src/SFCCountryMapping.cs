/*
 * Pairs a fixed source country string with a selectable Service.country target, raising
 * PropertyChanged when the target reference changes. It reports a validation message while no
 * target is chosen, and Error reuses the indexer so both give the same text.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Logistics.SFC
{
    public class SFCCountryMapping : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The marked field is skipped by field-based serialization, so subscribers are not carried
        /// along with the mapping.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null, and invoking it would throw.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private Service.country _target;

        public string Source { get; private set; }
        public Service.country Target
        {
            get { return _target; }
            set
            {
                // Comparison is by reference, so assigning a distinct but equal country still
                // notifies, while reassigning the same instance does nothing.
                if (object.ReferenceEquals(_target, value) == false)
                {
                    _target = value;
                    this.OnPropertyChanged("Target");
                }
            }
        }

        public SFCCountryMapping(string source)
        {
            this.Source = source;
        }

        #region IDataErrorInfo Members

        public string Error
        {
            get { return this["Target"]; }
        }

        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                // Any column other than Target returns the empty string, which marks it valid.
                if (columnName == "Target")
                {
                    if (this.Target == null)
                    {
                        result = "请选择对应的国家";
                    }
                }
                return result;
            }
        }


        #endregion
    }
}
