using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;

namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    /// <summary>
    /// The 4PX receipt window's view model, holding what the account manager uses of it: the company,
    /// its channel info and accounts. The receipt window itself (ReceiptCreate) is not built: no 4PX
    /// big-bag service exists to submit its receipts to.
    /// </summary>
    public class ReceiptCreateViewModel : INotifyPropertyChanged
    {
        private ReadOnlyCollection<LogisticsCompanyAccount> _accounts;

        public event PropertyChangedEventHandler PropertyChanged;

        public LogisticsCompanyEnum SelectCompany { get; set; }

        public ChannelConfigInfo CompanyInfo { get; set; }

        public ReadOnlyCollection<LogisticsCompanyAccount> Accounts
        {
            get { return _accounts; }
            private set { _accounts = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Accounts")); }
        }

        public void RefreshAccounts()
        {
            var accounts = LogisticsBLL.CreateInstance().Accounts;
            this.Accounts = new ReadOnlyCollection<LogisticsCompanyAccount>(accounts?.Where(s => s.LogisticsCompanyId == (int)this.SelectCompany).ToArray() ?? new LogisticsCompanyAccount[0]);
        }

        public void DeleteAccount(int id)
        {
            if (LogisticsBLL.CreateInstance().DeleteAccount(id))
                this.RefreshAccounts();
        }
    }
}
