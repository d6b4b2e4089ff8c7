/*
 * Describes one property and its value by optional ids and names, along with a definition name and
 * a value image. Only IsSelect raises PropertyChanged, so a bound view follows changes in
 * selection but not in the other fields.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GTA.Collect.Model.CollectBox
{
    public class ProductProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// The attribute targets the event's backing field, keeping handlers out of binary
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool _isSelect;
        public bool IsSelect
        {
            get
            {
                return _isSelect;
            }
            set
            {
                // Assigning the same value raises no event.
                if (_isSelect != value)
                {
                    _isSelect = value;
                    this.OnPropertyChanged("IsSelect");
                }
            }
        }
        public long? PropertyId { get; set; }
        public string PropertyName { get; set; }
        public long? PropertyValueId { get; set; }

        public string PropertyValueName { get; set; }

        public string DefinitionName { get; set; }

        public string AttrValueImage { get; set; }
    }
}
