/*
 * A WPF window that manages the login accounts of one logistics company, opened from any of three
 * view models. Each constructor sets the title from the selected company's description and binds
 * the given model as DataContext, keeping it in its own field. The click handlers test the three
 * fields in a fixed order and act on the first one that is non-null. Add and Edit open an
 * EditAccount dialog built from that model's authorization config, selected company and logistics
 * system, and reload the accounts when it returns true. Delete asks the user to confirm using the
 * account's name, then has the model delete it by SeqId.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Controls;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// AccountManager.xaml 的交互逻辑
    /// </summary>
    public partial class AccountManager : BaseWindow
    {
        /// <summary>
        /// Set only by the AddChannelViewModel constructor. Each handler checks this field first,
        /// then _viewModel1, then _viewModel2.
        /// </summary>
        private AddChannelViewModel _viewModel;

        private NewLogisticsSubmitViewModel _viewModel1;

        private _4PXCaiNiaoReceipt.ReceiptCreateViewModel _viewModel2;

        public AccountManager(AddChannelViewModel viewModel)
        {
            InitializeComponent();
            // SelectCompany must already be set on the incoming model, because its description
            // goes into the title.
            this.Title = "授权管理：" + viewModel.SelectCompany.GetDescription();
            // One chained assignment binds the model and stores it, so the XAML bindings and the
            // click handlers use the same instance.
            this.DataContext = _viewModel = viewModel;
        }

        public AccountManager(NewLogisticsSubmitViewModel viewModel)
        {
            InitializeComponent();
            this.Title = "授权管理：" + viewModel.SelectCompany.GetDescription();
            this.DataContext = _viewModel1 = viewModel;
        }

        public AccountManager(_4PXCaiNiaoReceipt.ReceiptCreateViewModel viewModel)
        {
            InitializeComponent();
            this.Title = "授权管理：" + viewModel.SelectCompany.GetDescription();
            this.DataContext = _viewModel2 = viewModel;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (this._viewModel != null)
            {
                // No account is passed, so the dialog creates a new one. The list reloads only
                // when ShowDialog returns true; cancelling leaves it unchanged.
                if (new EditAccount(this._viewModel.CompanyInfo.AuthorizationConfig, this._viewModel.SelectCompany, this._viewModel.CompanyInfo.LogisticsSystem).ShowDialog() == true)
                {
                    _viewModel.RefreshAccounts();
                }
            }
            else if (this._viewModel1 != null)
            {
                if (new EditAccount(this._viewModel1.CompanyInfo.AuthorizationConfig, this._viewModel1.SelectCompany, this._viewModel1.CompanyInfo.LogisticsSystem).ShowDialog() == true)
                {
                    _viewModel1.RefreshAccounts();
                }
            }
            else if (this._viewModel2 != null)
            {
                if (new EditAccount(this._viewModel2.CompanyInfo.AuthorizationConfig, this._viewModel2.SelectCompany, this._viewModel2.CompanyInfo.LogisticsSystem).ShowDialog() == true)
                {
                    _viewModel2.RefreshAccounts();
                }
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // The account to edit comes from the Tag of the clicked Hyperlink, so each row's link
            // must carry its LogisticsCompanyAccount.
            var logisticsAccount = ((Hyperlink)sender).Tag as LogisticsCompanyAccount;
            if (this._viewModel != null)
            {
                // The same dialog as Add, but given the existing account so it edits that account
                // instead of creating one.
                if (new EditAccount(this._viewModel.CompanyInfo.AuthorizationConfig, this._viewModel.SelectCompany, this._viewModel.CompanyInfo.LogisticsSystem, logisticsAccount).ShowDialog() == true)
                {
                    _viewModel.RefreshAccounts();
                }
            }
            else if (this._viewModel1 != null)
            {
                if (new EditAccount(this._viewModel1.CompanyInfo.AuthorizationConfig, this._viewModel1.SelectCompany, this._viewModel1.CompanyInfo.LogisticsSystem, logisticsAccount).ShowDialog() == true)
                {
                    _viewModel1.RefreshAccounts();
                }
            }
            else if (this._viewModel2 != null)
            {
                if (new EditAccount(this._viewModel2.CompanyInfo.AuthorizationConfig, this._viewModel2.SelectCompany, this._viewModel2.CompanyInfo.LogisticsSystem, logisticsAccount).ShowDialog() == true)
                {
                    _viewModel2.RefreshAccounts();
                }
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (this._viewModel != null)
            {
                var logisticsAccount = ((Hyperlink)sender).Tag as LogisticsCompanyAccount;
                // DeleteAccount is called only after the user confirms, and the account's SeqId is
                // the key. Unlike Add and Edit, no RefreshAccounts call follows here.
                if (MessageBoxHelper.Confirm("确定删除账号" + logisticsAccount.Name + "?"))
                    _viewModel.DeleteAccount(logisticsAccount.SeqId);
            }
            else if (this._viewModel1 != null)
            {
                var logisticsAccount = ((Hyperlink)sender).Tag as LogisticsCompanyAccount;
                if (MessageBoxHelper.Confirm("确定删除账号" + logisticsAccount.Name + "?"))
                    _viewModel1.DeleteAccount(logisticsAccount.SeqId);
            }
            else if (this._viewModel2 != null)
            {
                var logisticsAccount = ((Hyperlink)sender).Tag as LogisticsCompanyAccount;
                if (MessageBoxHelper.Confirm("确定删除账号" + logisticsAccount.Name + "?"))
                    _viewModel2.DeleteAccount(logisticsAccount.SeqId);
            }
        }
    }
}
