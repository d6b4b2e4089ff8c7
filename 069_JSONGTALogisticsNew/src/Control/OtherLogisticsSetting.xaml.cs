/*
 * Code-behind for a channel settings panel whose DataContext is the AddChannelViewModel passed in
 * through ViewModel. Click handlers open modal editors for accounts, freight, sender addresses and
 * print templates. After a confirmed dialog, they look up the selected records again in
 * ViewModel.LogisticsBLL, so the view model's selections refer to the BLL's current entries.
 * Deletions ask for confirmation and then pass the record id to a BLL delete method through
 * ThreadProxy.Execute. Collection-view filters narrow the channel list by search text and split
 * the print templates into a picking list and a shipping-label list.
 */
using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.LogisticsNew.Views;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using JSON.GTA.LogisticsNew.Model.Print;
using PdfPrintingNet;
using PrintTypeEnum = JSON.GTA.LogisticsNew.Model.Print.PrintTypeEnum;

namespace JSON.GTA.LogisticsNew.Control
{
    /// <summary>
    /// OtherLogisticsSetting.xaml 的交互逻辑
    /// </summary>
    public partial class OtherLogisticsSetting : UserControl
    {
        public OtherLogisticsSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting ViewModel is the only path to DataContext here, through onChange and
        /// onViewModelChange.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
DependencyProperty.Register("ViewModel",
                        typeof(AddChannelViewModel), typeof(OtherLogisticsSetting), new PropertyMetadata(null, onChange));

        public AddChannelViewModel ViewModel
        {
            get { return (AddChannelViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        private static void onChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OtherLogisticsSetting control = (OtherLogisticsSetting)d;
            control.onViewModelChange(e.OldValue, e.NewValue);
        }


        /// <summary>
        /// A null or non-AddChannelViewModel value leaves DataContext null.
        /// </summary>
        private void onViewModelChange(object oldValue, object newValue)
        {
            AddChannelViewModel data = newValue as AddChannelViewModel;
            DataContext = data;
        }

        private void AddAccount_Click(object sender, RoutedEventArgs e)
        {
            // EditAccount receives the view model's authorization config, logistics system and
            // selected company. Accounts are reloaded only when the dialog returns true; a false
            // or null result leaves them unchanged.
            var dialogResult = new EditAccount(ViewModel.CompanyInfo.AuthorizationConfig, ViewModel.CompanyInfo.LogisticsSystem, ViewModel.SelectCompany).ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                ViewModel.RefreshAccounts();
            }
        }

        private void FreightManager_Click(object sender, RoutedEventArgs e)
        {
            new FreightManager().ShowDialog();
        }
        private void FreightAdd_Click(object sender, RoutedEventArgs e)
        {
            new CustomFreight().ShowDialog();
        }

        /// <summary>
        /// Holds the last text typed in the search box. CbxLogisticsListCollectionViewSource_Filter
        /// reads it for each channel whenever the view is refreshed.
        /// </summary>
        string SearchValue
        {
            get;
            set;
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            SearchValue = tb.Text;
            // The filter does not react to SearchValue by itself, so the LogisticsCollection view
            // is refreshed to run it again. Nothing happens if the view has not been created yet.
            var cbx = this.FindResource("LogisticsCollection") as System.Windows.Data.CollectionViewSource;
            if(cbx!=null && cbx.View!=null)
            {
                cbx.View.Refresh();
            }
        }

        private void CbxLogisticsListCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var item = ((JSON.GTA.LogisticsNew.Model.LogisticsChannel)e.Item);
            // Empty or whitespace-only text shows every channel. Otherwise the match is a
            // case-sensitive substring test on Title, so "EMS" keeps "EMS Express" but not "ems
            // express".
            if (string.IsNullOrWhiteSpace(SearchValue))
                e.Accepted = true;
            else
            {
                if (item.Title.Contains(SearchValue))
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            var dialogResult = new EditAddress().ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value && ViewModel != null)
            {
                // Each address entry is pointed again at the record in LogisticsBLL.AddressList
                // with the same AddressId. This makes the selections refer to objects in the BLL's
                // current list and not to ones held before the dialog.
                foreach (var item in ViewModel.AddressDatas)
                {
                    item.SelectAddress = ViewModel.LogisticsBLL.AddressList.FirstOrDefaultForThread(f => f.AddressId == item.AddressId);
                }
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var data = ((Hyperlink)sender).Tag as Addresser;
            // The prompt warns that channels still using this address will fail on submit. The
            // delete runs only after the user confirms.
            if (JSON.GTA.ControlLibrary.MessageBoxHelper.Confirm("确定删除地址(" + data.Name + ")?删除后若有使用该地址的渠道将会提交出错！请确认没在使用了再删除！"))
            {
                ThreadProxy.Execute<int, bool>(ViewModel.LogisticsBLL.DeleteAddress, data.AddressId);
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            var data = ((Hyperlink)sender).Tag as Addresser;
            var dialogResult = new EditAddress(data).ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value && ViewModel != null)
            {
                foreach (var item in ViewModel.AddressDatas)
                {
                    // This is the same re-selection by AddressId as in Add_Click.
                    item.SelectAddress = ViewModel.LogisticsBLL.AddressList.FirstOrDefaultForThread(f => f.AddressId == item.AddressId);
                }
            }
        }

        private void AccountManager_Click(object sender, RoutedEventArgs e)
        {
            new AccountManager(ViewModel).ShowDialog();
        }

        private void AddPick_Click(object sender, RoutedEventArgs e)
        {
            var dialogResult = new PrintLabelsEdit().ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                // setOldLabel looks up both the shipping-label selection and the picking selection
                // again, not only the kind just added.
                setOldLabel();
            }
        }

        private void EditLabel_Click(object sender, RoutedEventArgs e)
        {
            var data = ((Hyperlink)sender).Tag as PrintTemplate;

            var dialogResult = new PrintLabelsEdit(data).ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                setOldLabel();
            }
        }

        private void DeleteLabel_Click(object sender, RoutedEventArgs e)
        {
            PrintTemplate data = ((Hyperlink)sender).Tag as PrintTemplate;
            if (JSON.GTA.ControlLibrary.MessageBoxHelper.Confirm("确定删除配货面单(" + data.Name + ")?"))
            {
                ThreadProxy.Execute<int, bool>(ViewModel.LogisticsBLL.DeleteLabels, data.SeqId);
            }
        }

        private void AddShippingPick_Click(object sender, RoutedEventArgs e)
        {
            var dialogResult = new ShippingLabelEdit().ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                setOldLabel();
            }
        }

        private void EditShippingLabel_Click(object sender, RoutedEventArgs e)
        {
            var data = ((Hyperlink)sender).Tag as PrintStamp;

            var dialogResult = new ShippingLabelEdit(data).ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                setOldLabel();
            }
        }

        /// <summary>
        /// Each selected template is looked up again by SeqId, in PrintStamps for the shipping
        /// label and in PrintLabels for the picking label. The view model then holds the instance
        /// from the BLL's current list. A selection that is null stays null and is not looked up.
        /// </summary>
        private void setOldLabel()
        {
            if (ViewModel != null)
            {
                if (ViewModel.SelectShippingLabel != null)
                {
                    ViewModel.SelectShippingLabel = ViewModel.LogisticsBLL.PrintStamps.FirstOrDefaultForThread(s => s.SeqId == ViewModel.SelectShippingLabel.SeqId);
                }
                if (ViewModel.SelectLabel != null)
                {
                    ViewModel.SelectLabel = ViewModel.LogisticsBLL.PrintLabels.FirstOrDefaultForThread(s => s.SeqId == ViewModel.SelectLabel.SeqId);
                }
            }
        }

        private void DeleteShippingLabel_Click(object sender, RoutedEventArgs e)
        {
            PrintStamp data = ((Hyperlink)sender).Tag as PrintStamp;
            if (JSON.GTA.ControlLibrary.MessageBoxHelper.Confirm("确定删除加打面单(" + data.Name + ")?"))
            {
                // As with the other deletions, the SeqId goes to the BLL through
                // ThreadProxy.Execute, and the selections are not looked up again afterwards.
                ThreadProxy.Execute<int, bool>(ViewModel.LogisticsBLL.DeleteStamp, data.SeqId);
            }
        }

        private void CbxPackingCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var item = ((PrintTemplate)e.Item);
            // This keeps picking templates and the empty template, so the empty entry appears in
            // this list as well as in the shipping-label list.
            if (item.PrintType == PrintTypeEnum.Picking || item.IsEmpty)
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        private void CbxShippingLabelCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var item = ((PrintTemplate)e.Item);
            // This mirrors the picking filter: shipping-label templates and the empty template
            // pass.
            if (item.PrintType == PrintTypeEnum.ShippingLabel || item.IsEmpty)
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }
    }
}
