/*
 * Lets the user pick a PDF path, then on a worker thread asks the carrier for each package's label
 * and passes the results with that path to JointBytes. The callback hides the progress bar, then
 * either reports the error or offers to open the file and closes the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Microsoft.Win32;

namespace JSON.GTA.Logistics.YDQQ
{
    /// <summary>
    /// Fetches the 10x10 label of each package through the plug-in's GetPdfLabel and joins them
    /// into one PDF file.
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        private readonly LogisticsPackage[] _packages;

        public PrintLabels(LogisticsPackage[] packages)
        {
            InitializeComponent();
            this._packages = packages;
            this.count.Text = string.Format("共{0}个包裹", packages.Length);
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { Filter = "PDF|*.pdf", FileName = "labels.pdf" };
            // Cancelling the save dialog leaves the window open with nothing fetched.
            if (dialog.ShowDialog(this) != true)
            {
                return;
            }
            IsShowProgressBar = true;
            ProgressMessage = "正在获取打印标签……";
            ThreadProxy.Execute<string, string>(GetLabels, dialog.FileName, GetLabelsCallback);
        }

        private string GetLabels(string fileName)
        {
            var logistics = new YwLogistics();
            // ToList runs every label request, in package order, before anything is joined, so an
            // exception from any one package fails the whole file. A null TrackNumber falls back
            // to TrackingNumber.
            this._packages.Select(p => logistics.GetPdfLabel(new LogisticsPacket { PostAccountId = p.PostAccountId, TrackNumber = p.TrackNumber ?? p.TrackingNumber }, default(ShopType)))
                .ToList().JointBytes(fileName);
            // The path is returned so the callback knows which file to offer to open.
            return fileName;
        }

        private void GetLabelsCallback(ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            if (MessageBoxHelper.ConfirmYesNo(Lang.IsOpenFileName))
            {
                LogisticsClientHelper.OpenFile((string)result.Result);
            }
            // The dialog closes whether or not the user chose to open the file; only an error
            // keeps it open.
            this.DialogResult = true;
        }
    }
}
