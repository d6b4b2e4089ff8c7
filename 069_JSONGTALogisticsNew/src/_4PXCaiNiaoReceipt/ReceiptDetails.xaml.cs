namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity.FourPXBig;
    using JSON.GTA.Excel;
    using JSON.GTA.Utilities;
    using Microsoft.Win32;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ReceiptDetails : BaseWindow
    {
        /// <summary>
        /// Set once in the constructor and also used as the DataContext, so the XAML bindings and
        /// the handlers share one view model.
        /// </summary>
        private ReceiptDetailsViewModels viewModels;
        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiptDetails" /> class.
        /// </summary>
        /// <param name="aliReceiptRecord">大包记录.</param>
        public ReceiptDetails(FourPXReceiptRecord aliReceiptRecord)
        {
            this.InitializeComponent();
            this.DataContext = this.viewModels = new ReceiptDetailsViewModels(aliReceiptRecord);
        }

        /// <summary>
        /// Handles the Click event of the Button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
                // IsWaiting and WaitMessage are reset in CallbackMethods, which runs when the
                // cancel work ends, with or without error.
                this.viewModels.IsWaiting = true;
                this.viewModels.WaitMessage = "正在取消订单....";
                ThreadProxy.Execute(new Action(this.viewModels.Cancel), this.CallbackMethods);
        }

        /// <summary>
        /// Callbacks the methods.
        /// </summary>
        /// <param name="result">The object.</param>
        private void CallbackMethods(ThreadProxyCallbackResult result)
        {
            // Clears the wait state before showing any error, so the wait display is gone when the
            // message box appears.
            this.viewModels.IsWaiting = false;
            this.viewModels.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        /// <summary>
        /// Handles the Click event of the Button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "Excel 2003文件(*.xls)|*.xls|Excel 2007文件(*.xlsx)|*.xlsx";
            saveFile.FilterIndex = 0;
            // Suggested name only; the extension comes from the chosen filter, and CreateExcel
            // picks the workbook format from that extension.
            saveFile.FileName = DateTime.Now.ToString("'Ali_'yyyyMMdd_HHmmss");
            if (saveFile.ShowDialog() == true)
            {
                // The export runs through ThreadProxy; errors from it come back in CallbackMethods
                // as result.Error rather than being thrown here.
                ThreadProxy.Execute<string, FourPXReceiptRecord>(this.viewModels.CreateExcel, saveFile.FileName, this.viewModels.ReceiptRecord, this.CallbackMethods);
            }
            else
            {
                // A cancelled save dialog is reported to the user and nothing is exported.
                MessageBoxHelper.ShowMessage("请选择文件保存路径！");
            }
        }
    }
}
