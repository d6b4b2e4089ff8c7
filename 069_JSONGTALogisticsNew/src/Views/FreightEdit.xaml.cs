/*
 * Edits one freight template item in a modal dialog: the constructor wraps the given item, or a
 * new one, in a FreightEditViewModel that becomes the DataContext, and Save hands the item back
 * through FreightData only when its Error text is blank.
 */
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.Model;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Utilities;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// FreightEdit.xaml 的交互逻辑
    /// </summary>
    public partial class FreightEdit : BaseWindow
    {
        FreightEditViewModel _viewModel;
        public FreightEdit(LogisticsFreightItemModel data = null)
        {
            this.InitializeComponent();
            this.DataContext = _viewModel = new FreightEditViewModel(data);
            // The country list comes from the shared CountryCodeBll instance, not from the view
            // model.
            this.cmbCountrys.ItemsSource = CountryCodeBll.EnsureInstance().CountryCodes;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 运费模版
        /// </summary>
        public LogisticsFreightItemModel FreightData
        {
            get;
            private set;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace Error means the item passed its checks; otherwise the window
            // stays open and shows that text.
            if (string.IsNullOrWhiteSpace(_viewModel.FreightData.Error))
            {
                this.FreightData = _viewModel.FreightData;
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage(_viewModel.FreightData.Error);
            }
        }
    }
}
