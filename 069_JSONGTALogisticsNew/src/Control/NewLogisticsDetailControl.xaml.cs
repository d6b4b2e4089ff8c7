/*
 * Code-behind for the logistics detail editor, bound to a NewLogisticsOrderInfo through Order and
 * a NewLogisticsSubmitViewModel through ViewModel. Buttons open modal dialogs for picking a
 * logistics company, managing and adding accounts, and adding or editing sender addresses.
 * Deleting an address asks for confirmation and then passes the removal to the view model's
 * LogisticsBLL through ThreadProxy. The country box and the country-code field both copy a
 * country's code and English name into Order.Receiver. A filter keeps only enabled logistics
 * managers, and typing in the search box refreshes the LogisticsCollection view.
 */
namespace JSON.GTA.LogisticsNew.Control
{
    using JSON.GTA.API.Contract.Entity;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.LogisticsNew.BLL;
    using JSON.GTA.LogisticsNew.Model;
    using JSON.GTA.LogisticsNew.ViewModel;
    using JSON.GTA.LogisticsNew.Views;
    using JSON.GTA.Utilities;
    using JSON.GTA.Entity;
    using LogisticsManager = JSON.GTA.API.Contract.Entity.LogisticsManager;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;

    /// <summary>
    /// NewLogisticsDetailControl.xaml 的交互逻辑
    /// </summary>
    public partial class NewLogisticsDetailControl : UserControl
    {
        public static readonly DependencyProperty LogisticsBLLProperty = DependencyProperty.Register("LogisticsBLL", typeof(LogisticsBLL), typeof(NewLogisticsDetailControl), new PropertyMetadata(null));

        public LogisticsBLL LogisticsBLL
        {
            get
            {
                return (LogisticsBLL)this.GetValue(LogisticsBLLProperty);
            }
            set
            {
                this.SetValue(LogisticsBLLProperty, value);
            }
        }

        public static readonly DependencyProperty OrderProperty = DependencyProperty.Register("Order", typeof(NewLogisticsOrderInfo), typeof(NewLogisticsDetailControl), new PropertyMetadata(null));

        public NewLogisticsOrderInfo Order
        {
            get
            {
                return (NewLogisticsOrderInfo)this.GetValue(OrderProperty);
            }
            set
            {
                this.SetValue(OrderProperty, value);
            }
        }

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(NewLogisticsSubmitViewModel), typeof(NewLogisticsDetailControl), new PropertyMetadata(null));

        public NewLogisticsSubmitViewModel ViewModel
        {
            get
            {
                return (NewLogisticsSubmitViewModel)this.GetValue(ViewModelProperty);
            }
            set
            {
                this.SetValue(ViewModelProperty, value);
            }
        }

        public NewLogisticsDetailControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 添加物流渠道
        /// </summary>

        private void AddChannel_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is opened with false as its only argument, and its result is not read.
            JSON.GTA.LogisticsNew.Views.SelectLogisticsCompany view = new JSON.GTA.LogisticsNew.Views.SelectLogisticsCompany(false);
            view.ShowDialog();
        }
        /// <summary>
        /// 添加物流公司过滤器
        /// </summary>
        private void CollectionViewSource_Filter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            var manager = e.Item as LogisticsManager;
            // Accepts exactly the managers whose IsEnable is true, so disabled ones are hidden
            // from any view this filter is attached to.
            if (manager.IsEnable)
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }
        /// <summary>
        /// 国家代码改变
        /// </summary>
        private void txtCountry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (!string.IsNullOrWhiteSpace(txt.Text))
            {
                // Upper-casing lets lower-case input match, e.g. "us" looks up "US". Blank text is
                // ignored, and a code the lookup returns null for leaves the receiver unchanged.
                string code = txt.Text.ToUpper();
                var item = JSON.GTA.BLL.CountryCodeBll.EnsureInstance()[code];
                if (item != null)
                {
                    Order.Receiver.Country = item.Code;
                    Order.Receiver.CountryName = item.EnName;
                }
            }
        }
        /// <summary>
        /// 国家改变
        /// </summary>
        private void cmbCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            // Only a CountryCode selection updates the receiver; a cleared selection keeps the
            // current country.
            var item = combo.SelectedItem as JSON.GTA.Entity.CountryCode;
            if (item != null)
            {
                Order.Receiver.Country = item.Code;
                Order.Receiver.CountryName = item.EnName;
            }
        }
        /// <summary>
        /// 物流账号管理
        /// </summary>
        private void AccountManager_Click(object sender, RoutedEventArgs e)
        {
            AccountManager view = new AccountManager(this.ViewModel);
            view.ShowDialog();
        }
        /// <summary>
        /// 搜索内容
        /// </summary>
        private string SearchValue { get; set; }
        /// <summary>
        /// 搜索
        /// </summary>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox sendertx = (TextBox)sender;
            // SearchValue keeps the latest text, and Refresh makes the collection view re-run its
            // filter over its items.
            SearchValue = sendertx.Text;
            var logisticsCollection = (CollectionViewSource)FindResource("LogisticsCollection");
            // The null-conditional calls skip the refresh if no view exists yet.
            logisticsCollection?.View?.Refresh();
        }
        /// <summary>
        /// 添加账户
        /// </summary>
        private void AddAccount_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is built from the selected company's authorization config and logistics
            // system, together with the selected company itself.
            EditAccount account = new EditAccount(this.ViewModel.CompanyInfo.AuthorizationConfig, this.ViewModel.SelectCompany, this.ViewModel.CompanyInfo.LogisticsSystem);

            var result = account.ShowDialog();
            // ShowDialog returns a nullable bool, so the account list is reloaded only on an
            // explicit true; cancelling or closing without a result leaves it as is.
            if (result == true)
            {
                this.ViewModel.RefreshAccounts();
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // Passing null opens the address dialog for a new address, while Edit_Click passes the
            // existing Addresser.
            EditAddress address = new EditAddress(null);
            address.ShowDialog();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Each address hyperlink carries its Addresser in Tag. The confirmation warns that
            // channels still using the address will fail on submit.
            var address = (sender as Hyperlink).Tag as Addresser;
            if (MessageBoxHelper.Confirm("确定删除地址(" + address.Name + ")?删除后若有使用该地址的渠道将会提交出错！请确认没在使用了再删除！"))
            {
                // Deletion runs through ThreadProxy with only the address id and no callback, so
                // nothing on this control is refreshed here.
                ThreadProxy.Execute(this.ViewModel.LogisticsBLL.DeleteAddress, address.AddressId);
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            var address = (sender as Hyperlink).Tag as Addresser;
            EditAddress editAddress = new EditAddress(address);
            editAddress.ShowDialog();
        }
    }
}
