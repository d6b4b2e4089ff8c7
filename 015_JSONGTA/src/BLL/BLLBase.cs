using System.ComponentModel;

namespace JSON.GTA.BLL.Base
{
    /// <summary>
    /// Base of business objects that views bind to: raises PropertyChanged.
    /// </summary>
    public abstract class BLLBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
