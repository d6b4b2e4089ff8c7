/*
 * Code-behind for the window that builds, submits and prints handover receipts for matched package
 * records. It creates ReceiptCreateViewModel from itself, the orders, the addresses, the scanning
 * flag and a lookup function, and passes most actions on to it. While scanning is on, keys and
 * typed text are captured into ScanInput instead of reaching the controls, and Return or Tab sends
 * the collected code to FindAndAddPackage. Printing asks for a PDF path and covers only submitted
 * receipts; submitting covers the rest. Closing checks for unsubmitted and unprinted receipts and
 * may cancel the close.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity.FourPXBig;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.LogisticsNew.Views;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    /// <summary>
    /// 4PX交接单创建
    /// </summary>
    public partial class ReceiptCreate : BaseWindow
    {
        /// <summary>
        /// ViewModel
        /// </summary>
        private readonly ReceiptCreateViewModel _viewModel;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="orders">已匹配订单</param>
        public ReceiptCreate(FourPXPackageRecord[] orders, WarehouseAddressInfo[] AddressInfos, bool isScanning, Func<int, string, FourPXPackageRecord> func)
        {
            InitializeComponent();
            // The window passes itself to the view model along with the data.
            DataContext = _viewModel = new ReceiptCreateViewModel(this, orders, AddressInfos, isScanning, func);
        }

        #region 事件

        /// <summary>
        /// 预览键盘按键
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Keys are intercepted only in scanning mode; otherwise they pass through normally.
            if (_viewModel.IsScanning)
            {
                switch (e.Key)
                {
                    // LineFeed and Clear are left unhandled, so they still reach the focused
                    // control.
                    case Key.LineFeed:
                    case Key.Clear:
                        {
                            break;
                        }
                    case Key.Return:
                    case Key.Tab:
                        {
                            // Marked handled so Return or Tab does not move focus or press a
                            // button. The collected code is looked up, then the buffer is cleared
                            // for the next scan.
                            e.Handled = true;
                            _viewModel.FindAndAddPackage(_viewModel.ScanInput);
                            _viewModel.ScanInput = "";
                            break;
                        }
                    case Key.Delete:
                        {
                            e.Handled = true;
                            _viewModel.ScanInput = "";
                            break;
                        }
                    case Key.Back:
                        {
                            e.Handled = true;
                            if (!string.IsNullOrWhiteSpace(_viewModel.ScanInput))
                            {
                                // Removes the last character, so "AB" becomes "A". An empty or
                                // whitespace-only buffer is left as it is.
                                _viewModel.ScanInput = _viewModel.ScanInput.Remove(_viewModel.ScanInput.Length - 1);
                            }
                            break;
                        }
                    case Key.Escape:
                        {
                            e.Handled = true;
                            // Escape leaves scanning mode; later keys reach the controls again.
                            _viewModel.IsScanning = false;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 预览文本输入
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            if (_viewModel.IsScanning && e.Text != null)
            {
                // Scanned characters are uppercased and appended, so "ab12" builds "AB12". Marking
                // the event handled keeps the text out of any text box.
                _viewModel.ScanInput += e.Text.ToUpper();
                e.Handled = true;
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void Print_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ReceiptRecord record = e.Parameter as ReceiptRecord;
            // The print command acts only on records that are already submitted.
            if (record != null && record.Status == SubmitStatus.Submitted)
            {
                Print(record);
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void Print(params ReceiptRecord[] records)
        {
            // An empty call is rejected with an exception rather than ignored.
            if (records == null || records.Length == 0)
            {
                throw new ArgumentNullException("records");
            }

            // A selected account id above zero is required before the file dialog opens.
            if (_viewModel.SelectAccountId <= 0)
            {
                MessageBoxHelper.ShowMessage("提交的账号不能为空");
                return;
            }

            var dialog = new SaveFileDialog();
            dialog.DefaultExt = "*.pdf";
            dialog.Filter = "PDF files(*.pdf)|*.pdf";
            dialog.RestoreDirectory = true;
            // The suggested name is a timestamp; "hh" is the 12-hour clock.
            dialog.FileName = DateTime.Now.ToString(@"yyyyMMddhhmmss");
            if (dialog.ShowDialog() == true)
            {
                _viewModel.Print(dialog.FileName, records);
            }
        }

        /// <summary>
        /// 删除交接单
        /// </summary>
        private void RemvoeReceipt_Click(object sender, RoutedEventArgs e)
        {
            var target = sender as Hyperlink;
            var receipt = target?.CommandParameter as ReceiptRecord;
            _viewModel.RemoveReceipt(receipt);
        }

        /// <summary>
        /// 关闭前
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Counts receipts in Error or Waiting status. If Receipts is null the count is null,
            // and null > 0 is false, so no prompt appears.
            int? uncompleted = _viewModel.Receipts?.Count(r => r.Status == SubmitStatus.Error || r.Status == SubmitStatus.Waiting);
            if (uncompleted > 0 && !MessageBoxHelper.Confirm(string.Format("您还有 {0} 笔交接单未完成提交，确定要退出窗体？", uncompleted)))
            {
                // Declining the confirmation keeps the window open.
                e.Cancel = true;
            }

            var unprinteds = _viewModel.Receipts?.Where(r => r.Status == SubmitStatus.Submitted).ToArray();
            // This prompt is shown whatever the previous step decided. Answering yes cancels the
            // close and starts printing, so the window stays open.
            if (unprinteds != null && unprinteds.Length > 0 && MessageBoxHelper.ConfirmYesNo(string.Format("您还有 {0} 笔已提交但未打印的交接单，是否需要打印？", unprinteds.Length)))
            {
                e.Cancel = true;
                Print(unprinteds);
            }

            base.OnClosing(e);
        }

        private void BatchModifyAllPickupAddress_Click(object sender, RoutedEventArgs e)
        {
            // The address comes from the Header of the clicked menu item and is applied to every
            // receipt.
            var menuItem = e.OriginalSource as MenuItem;
            var address = menuItem?.Header as Address;
            if (address != null)
            {
                foreach (var record in _viewModel.Receipts)
                {
                    record.PickupAddress = address;
                }
            }
        }

        private void BatchModifySelectPickupAddress_Click(object sender, RoutedEventArgs e)
        {
            // Runs only when CheckIsSelected returns true, and then changes only the selected
            // receipts.
            if (listView.CheckIsSelected())
            {
                var menuItem = e.OriginalSource as MenuItem;
                var address = menuItem?.Header as Address;
                if (address != null)
                {
                    foreach (var record in listView.GetSelectedItems<ReceiptRecord>())
                    {
                        record.PickupAddress = address;
                    }
                }
            }
        }

        private void CopyMessge_Click(object sender, RoutedEventArgs e)
        {
            if (listView.SelectedItem != null)
            {
                var record = listView.SelectedItem as ReceiptRecord;
                // Copies the Message of the first selected receipt.
                JSON.GTA.Utilities.ClipboardUtility.SetText(record.Message);
            }
        }

        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var target = sender as ListViewItem;
            var receipt = target?.Content as ReceiptRecord;
            LookReceipt(receipt);
        }

        private void PrintSelect_Click(object sender, RoutedEventArgs e)
        {
            if (listView.CheckIsSelected())
            {
                // From the selection, only submitted receipts are printed; if none are submitted,
                // a message is shown instead.
                ReceiptRecord[] records = listView.GetSelectedItems<ReceiptRecord>()
                    .Where(r => r.Status == SubmitStatus.Submitted).ToArray();
                if (records.Length > 0)
                {
                    Print(records);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("您所选的记录都未提交，请选择已提交的记录？");
                }
            }
        }

        private void SubmitSelect_Click(object sender, RoutedEventArgs e)
        {
            if (listView.CheckIsSelected())
            {
                // The reverse of printing: only receipts not yet submitted are sent, and only
                // after confirmation.
                ReceiptRecord[] records = listView.GetSelectedItems<ReceiptRecord>()
                    .Where(r => r.Status != SubmitStatus.Submitted).ToArray();
                if (records.Length > 0)
                {
                    if (MessageBoxHelper.Confirm(string.Format("确定提交选中 {0} 笔未提交的交接单？", records.Length)))
                    {
                        _viewModel.Submit(records);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("您所选的记录都已成功提交，请选择未提交的记录？");
                }
            }
        }

        private void listView_Filter(object sender, GTA.Controls.FilterEventArgs e)
        {
            var record = e.Item as ReceiptRecord;
            // The list shows only receipts with at least one package; a null package list hides
            // the row.
            e.Accepted = record?.Packages?.Count > 0;
        }

        /// <summary>
        /// 只允许输入数字
        /// </summary>
        private void rlimitnumber(object sender, TextCompositionEventArgs e)
        {
            Regex re = new Regex("[^0-9]+");
            // Input containing any non-digit is rejected by marking the event handled.
            e.Handled = re.IsMatch(e.Text);
        }

        private void StartScan_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsScanning = true;
        }
        private void StopScan_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsScanning = false;
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            var target = sender as CheckBox;
            // An unknown (null) check state counts as unchecked and clears the selection.
            if (target.IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        private void LookReceipt_Click(object sender, RoutedEventArgs e)
        {
            var target = sender as Hyperlink;
            var receipt = target?.CommandParameter as ReceiptRecord;
            LookReceipt(receipt);
        }

        private void AddAccount_Click(object sender, RoutedEventArgs e)
        {
            var edit = new EditAccount(_viewModel.CompanyInfo.AuthorizationConfig, _viewModel.CompanyInfo.LogisticsSystem, _viewModel.SelectCompany);
            bool? result = edit.ShowDialog();
            // The account list is reloaded only when the dialog returns true.
            if (result == true)
            {
                _viewModel.RefreshAccounts();
            }
        }

        private void AccountManager_Click(object sender, RoutedEventArgs e)
        {
            // The manager dialog works on this window's view model directly.
            new AccountManager(_viewModel).ShowDialog();
        }

        #endregion

        #region

        private void LookReceipt(ReceiptRecord receipt)
        {
            // Opens only for a receipt that has packages, passing a copy of its package list. If
            // the dialog returns true, the packages it reports as removed are taken off the
            // receipt.
            if (receipt != null && receipt.Packages.Count > 0)
            {
                var window = new ReceiptPackage(receipt.Packages.ToArray());
                window.Owner = this;
                bool? isSaved = window.ShowDialog();
                if (isSaved == true)
                {
                    var removePackages = window.GetRemovePackages();
                    _viewModel.RemovePackage(receipt, removePackages);
                }
            }
        }

        #endregion
    }
}
