/*
 * A WPF dialog that gathers print options for a list of PrintOrderInfo and prints through its view
 * model. The constructor fills the combo boxes from three enums and the installed printers and
 * preselects the default printer. Unless isChoice is set, it hides the merge row and forces 按SKU
 * merging. Choosing 生成PDF文件 hides the printer row.
 */
using JSON.GTA.LogisticsNew.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// PrintInvoiceView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintInvoiceView : JSON.GTA.ControlLibrary.BaseWindow
    {
        private PrintInvoiceViewModel viewModel;
        public PrintInvoiceView(List<PrintOrderInfo> qureyInfo, bool isChoice = false)
        {
            InitializeComponent();
            this.DataContext = viewModel = new PrintInvoiceViewModel(qureyInfo, isChoice);

            cmbPrintType.ItemsSource = Enum.GetValues(typeof(PrintTypeEnum));
            cmbPrintsType.ItemsSource = Enum.GetValues(typeof(InvoiceMergeTypeEnum));
            cmbMerge.ItemsSource = Enum.GetValues(typeof(SumMergeProductTypeEnum));
            // InstalledPrinters lists the printer names as strings, which SelectPrintName is
            // matched against.
            cmbPrints.ItemsSource = System.Drawing.Printing.PrinterSettings.InstalledPrinters;

            // A new PrintDocument starts with the system default printer, so its name becomes the
            // initial choice.
            System.Drawing.Printing.PrintDocument doc = new System.Drawing.Printing.PrintDocument();
            this.viewModel.PrintSetting.SelectPrintName = doc.PrinterSettings.PrinterName;

            if (!isChoice)
            {
                // A row height of 0 collapses the merge selector, and the fixed 按SKU value stands
                // in for the user's choice.
                rowcmbMerge.Height = new GridLength(0);
                viewModel.PrintSetting.MergeProductType = SumMergeProductTypeEnum.按SKU;
            }
            else
            {
                rowcmbMerge.Height = new GridLength(35);
            }
        }

        private void cmbPrintType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The printer row is hidden for PDF output and shown again at 35 for the other print
            // types.
            if (viewModel.PrintSetting.SelectPrintType == PrintTypeEnum.生成PDF文件)
            {
                rowPrintName.Height = new GridLength(0);
            }
            else
            {
                rowPrintName.Height = new GridLength(35);
            }
        }

        private void StartPrint_Click(object sender, RoutedEventArgs e)
        {
            viewModel.IsWaiting = true;
            viewModel.WaitMessage = "正在打印，请稍后...";

            // Print runs off the UI thread while the wait overlay is shown; the dialog closes with
            // true only when Print completed, otherwise the error is shown and the dialog stays open.
            JSON.GTA.Utilities.ThreadProxy.Execute(() =>
            {
                viewModel.Print();
            }, (result) =>
            {
                viewModel.IsWaiting = false;
                if (result.HasError)
                {
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                this.DialogResult = true;
            });
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes with false and prints nothing.
            this.DialogResult = false;
        }
    }
}
