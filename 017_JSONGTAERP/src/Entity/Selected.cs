/*
 * Holds two binding flags, IsSelectedItem and IsAll, and raises PropertyChanged whenever either
 * one actually changes value. Changing IsSelectedItem also raises the plain Changed event, so a
 * listener can react to selection without checking property names.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.ERP.Entity
{
    public class Selected : INotifyPropertyChanged
    {

        /// <summary>
        /// The handler list is kept in an explicit field so that the NonSerialized attribute has a
        /// field to apply to.
        /// </summary>
        [NonSerialized]

        private PropertyChangedEventHandler _propertyChanged;



        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {

                this._propertyChanged += value;

            }
            remove
            {

                this._propertyChanged -= value;

            }
        }



        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)

                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));

        }

        public event EventHandler Changed;
        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private bool _isSelectedItem;
        public bool IsSelectedItem
        {
            get { return _isSelectedItem; }
            set
            {
                // Assigning the current value again raises neither event.
                if (_isSelectedItem != value)
                {
                    _isSelectedItem = value;
                    OnPropertyChanged("IsSelectedItem");
                    // Changed fires after PropertyChanged and only for this property; IsAll raises
                    // PropertyChanged alone.
                    OnChanged();
                }
            }
        }


        private bool _isAll = false;

        public bool IsAll
        {
            get { return _isAll; }
            set
            {
                if (_isAll != value)
                {
                    _isAll = value;
                    OnPropertyChanged("IsAll");
                }
            }
        }

    }
}
