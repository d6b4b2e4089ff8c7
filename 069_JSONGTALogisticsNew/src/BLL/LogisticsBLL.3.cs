    using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.BLL

{
    public partial class LogisticsBLL : INotifyPropertyChanged
    {
    }
}
