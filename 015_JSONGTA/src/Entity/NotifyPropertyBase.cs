using System.ComponentModel;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// Base of the bindable entities: raises PropertyChanged for the name given.
    /// </summary>
    public abstract class NotifyPropertyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
