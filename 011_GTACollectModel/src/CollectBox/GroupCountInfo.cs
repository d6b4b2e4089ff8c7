/*
 * Pairs a platform source with a count that raises PropertyChanged when it changes, so bound views
 * refresh; setting Source raises no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GTA.Collect.Model.CollectBox
{
    public class GroupCountInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// The attribute targets the event's backing field, keeping subscribers out of binary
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


        public PlatFormType Source { get; set; }

        private int _count;
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                // An unchanged value raises nothing, so setting 5 over 5 notifies no one.
                if (_count != value)
                {
                    _count = value;
                    this.OnPropertyChanged("Count");
                }
            }
        }

    }
}
