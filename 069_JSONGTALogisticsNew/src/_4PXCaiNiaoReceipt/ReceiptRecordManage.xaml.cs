/*
 * Lists receipt records held by ReceiptRecordManageViewModels and filters them in listView_Filter
 * by the selected shop and the search text. The refresh button and a shop change both re-run that
 * filter. Export asks for a file and runs CreateExcel on a worker through ThreadProxy, showing a
 * wait message until CallbackMethod clears it and reports the outcome. Details links and
 * double-clicks open ReceiptDetails as a modal window for the clicked record.
 */
namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity.FourPXBig;
    using JSON.GTA.Excel;
    using JSON.GTA.Utilities;
    using Microsoft.Win32;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class ReceiptRecordManage : BaseWindow
    {
        private ReceiptRecordManageViewModels ViewModels;

        public ReceiptRecordManage()
        {
            this.InitializeComponent();
            this.DataContext = this.ViewModels = new ReceiptRecordManageViewModels();
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            // The record to export comes from the Tag of the clicked link.
            FourPXReceiptRecord receiptRecord = (FourPXReceiptRecord)(sender as Hyperlink).Tag;
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "Excel 2003文件(*.xls)|*.xls|Excel 2007文件(*.xlsx)|*.xlsx";
            saveFile.FilterIndex = 0;
            // The default name is the literal "Ali_" followed by the local date and time down to
            // the second, so two exports made in different seconds get different names.
            saveFile.FileName = DateTime.Now.ToString("'Ali_'yyyyMMdd_HHmmss");
            if (saveFile.ShowDialog() == true)
            {
                // The wait state is set before the worker starts and is cleared only in
                // CallbackMethod, whether the export succeeded or failed.
                this.ViewModels.IsWaiting = true;
                this.ViewModels.WaitMessage = "正在获取导出数据.....";
                ThreadProxy.Execute<string, FourPXReceiptRecord>(this.ViewModels.CreateExcel, saveFile.FileName, receiptRecord, CallbackMethod);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择文件保存路径！");
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {

            Refresh();
        }

        private void Refresh()
        {
            // Refreshing the list runs listView_Filter again for every record.
            this.list.Refresh();
        }

        /// <summary>
        /// Handles the Click event of the Details control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void Details_Click(object sender, RoutedEventArgs e)
        {
            var details = new ReceiptDetails((FourPXReceiptRecord)(sender as Hyperlink).Tag);
            details.ShowDialog();
        }

        private void CallbackMethod(ThreadProxyCallbackResult result)
        {
            this.ViewModels.IsWaiting = false;
            this.ViewModels.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                MessageBoxHelper.ShowMessage("导出成功.");
            }
        }

        private void Item_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var details = new ReceiptDetails((FourPXReceiptRecord)(sender as ListViewItem).DataContext);
            details.ShowDialog();
        }

        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            FourPXReceiptRecord aliTrade = e.Item as FourPXReceiptRecord;
            // With a shop selected, a record stays in the list only if at least one of its
            // packages belongs to that shop.
            if (this.ViewModels.CurrentShop != null)
            {
                if (aliTrade.PackageRecords.FirstOrDefault(o => o.CurrentShop == this.ViewModels.CurrentShop) == null)
                {
                    e.Accepted = false;
                    return;
                }
            }

            // A non-blank search keeps a record when its BagCollectNo contains the text, or when
            // any package matches on LPLNumber, the text of OrderID, or OrderNumber. Both checks
            // must pass for the record to be accepted.
            if (!string.IsNullOrWhiteSpace(this.ViewModels.SearchValue))
            {
                if (!aliTrade.BagCollectNo.Contains(this.ViewModels.SearchValue) && !aliTrade.PackageRecords.Contains(o =>
                o.LPLNumber.Contains(this.ViewModels.SearchValue) ||
                o.OrderID.ToString().Contains(this.ViewModels.SearchValue) ||
                o.OrderNumber.Contains(this.ViewModels.SearchValue)))
                {
                    e.Accepted = false;
                    return;
                }
            }
            e.Accepted = true;
        }

        /// <summary>
        /// A change of shop only re-filters the list; it does not reload any data.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Refresh();
        }
    }
}
