/*
 * Print settings dialog. It fills combo boxes with the print types, the page positions and the
 * installed printer names. It then restores the last settings saved as JSON under OM_DD_Prints. If
 * nothing was saved, or the saved printer is no longer installed, it falls back to the system
 * default printer. Start checks PrintSetting.Error, saves the settings in the background and
 * closes with DialogResult true, after which the caller reads PrintSetting. Cancel closes with
 * false.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;

namespace JSON.GTA.LogisticsNew.Views
{
    public partial class  PrintSettingView:BaseWindow
    {
        readonly ViewModel viewModel;
        public PrintSettingView()
        {
            InitializeComponent();
            this.DataContext = viewModel = new ViewModel();
            this.cmbPrintType.ItemsSource = System.Enum.GetValues(typeof(PrintTypeEnum));
            this.cmbPrintsPage.ItemsSource = System.Enum.GetValues(typeof(PrintPageSiteEnum));
            this.cmbPrintsTimePage.ItemsSource = System.Enum.GetValues(typeof(PrintPageSiteEnum));
            this.cmbPrints.ItemsSource = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
            var s = SettingBLL.CreateInstance().GetSetting(SettingKeys.OM_DD_Prints);
            if (!string.IsNullOrWhiteSpace(s))
            {
                // Saved JSON replaces the default PrintSettingModel that the ViewModel was created
                // with.
                viewModel.PrintSetting = JsonConvert.DeserializeObject<PrintSettingModel>(s);
                if (!string.IsNullOrWhiteSpace(viewModel.PrintSetting.SelectPrintName))
                {
                    // A saved printer name that is not among the installed printers is replaced by
                    // the default printer. A blank saved name is kept.
                    if (!System.Drawing.Printing.PrinterSettings.InstalledPrinters.Cast<string>().Contains(viewModel.PrintSetting.SelectPrintName))
                    {
                        getPrintName();
                    }
                }
            }
            else
            {
                getPrintName();
            }
        }
        private void getPrintName()
        {
            // A new PrintDocument's PrinterSettings holds the system default printer.
            var defaultDoc = new System.Drawing.Printing.PrintDocument();
            viewModel.PrintSetting.SelectPrintName = defaultDoc.PrinterSettings.PrinterName;
        }

        /// <summary>
        /// Stays null until Start succeeds, so callers should read it only after DialogResult is
        /// true.
        /// </summary>
        public PrintSettingModel PrintSetting { get; private set; }
        private void StartPrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PrintSetting = viewModel.PrintSetting;
            if (string.IsNullOrWhiteSpace(PrintSetting.Error))
            {
                // Saving runs without being awaited. The dialog closes at once, and a failed save
                // is not reported here.
                ThreadProxy.Execute(() =>
                {
                    SettingBLL.CreateInstance().SaveSetting(SettingKeys.OM_DD_Prints, JsonConvert.SerializeObject(PrintSetting));
                });
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage(PrintSetting.Error);
            }
        }
        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void cmbPrintType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Printer mode shows the printer row and hides the merge row; PDF mode does the
            // reverse.
            if (this.viewModel.PrintSetting.SelectPrintType == PrintTypeEnum.打印机打印)
            {
                this.mergeRow.Height = new System.Windows.GridLength(0);
                this.printSelectRow.Height = new System.Windows.GridLength(32);
            }
            else
            {
                this.mergeRow.Height = new System.Windows.GridLength(32);
                this.printSelectRow.Height = new System.Windows.GridLength(0);
            }
        }
        /// <summary>
        /// Holds the settings object that the window binds to.
        /// </summary>
        class ViewModel : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            public ViewModel()
            {
                this.PrintSetting = new PrintSettingModel();
            }
            public PrintSettingModel PrintSetting { get; set; }
        }

    }
}
