/*
 * Supplies PropertyChanged and two bindable wait properties, IsWait and WaitMessage, for derived
 * view models to set.
 */
using System.ComponentModel;

namespace JSON.GTA
{
    /// <summary>
    /// Base of view models: raises PropertyChanged and carries the wait state a view shows.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private bool _isWait;
        private string _waitMessage;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsWait
        {
            get { return _isWait; }
            // Notifies only on a real change, so setting the same value again raises no event.
            set { if (_isWait != value) { _isWait = value; OnPropertyChanged("IsWait"); } }
        }

        public string WaitMessage
        {
            get { return _waitMessage; }
            set { if (_waitMessage != value) { _waitMessage = value; OnPropertyChanged("WaitMessage"); } }
        }

        /// <summary>
        /// With no subscribers the null-conditional call does nothing.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
