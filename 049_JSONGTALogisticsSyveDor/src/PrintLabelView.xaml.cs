/*
 * Loads the label formats for the company's default account when the window opens. On print it
 * fetches the numbers' labels as bytes in the chosen format, writes them to a PDF in the temporary
 * folder and opens it. Both carrier calls run through ThreadProxy.Execute, with the window work in
 * the second callback. An error is shown as a message and leaves the window open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.LogisticsDock;
using JSON.GTA.LogisticsDock.Model;

namespace JSON.GTA.Logistics.SyveDor
{
    /// <summary>
    /// Prints the labels of the given numbers in the label format the user picks from the
    /// carrier's list, with the company's default account, and opens the PDF.
    /// </summary>
    public partial class PrintLabelView : BaseWindow
    {
        readonly string[] _numbers;
        readonly LogisticsCompany _company;
        readonly LogisticsApi _logisticsApi;

        public PrintLabelView(string[] numbers, LogisticsCompany company)
        {
            InitializeComponent();
            _numbers = numbers;
            _company = company;
            // One service is created per window for the company and is shared by the format load
            // and the print.
            _logisticsApi = LogisticsApi.CreateLogisticsService(company, false);
        }

        /// <summary>
        /// Reads the accounts anew on each call, so a default set while the window is open is used
        /// by the next print. It throws when the company has no default account, which stops that
        /// load or print.
        /// </summary>
        LogisticsAccountLDO GetAccount()
        {
            var account = AccountHelper.GetAccountLDO(_company).FirstOrDefault(o => o.IsDefault);
            if (account == null)
                throw new Exception("未填写帐号，麻烦去提交界面填写帐号");
            return new LogisticsAccountLDO { Id = account.AccountId, SecretKey = account.AccountPassword };
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ThreadProxy.Execute<IList<LabelTypeLDO>>(() => _logisticsApi.GetLabelType(GetAccount()), result =>
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                LabelTypes.ItemsSource = (IList<LabelTypeLDO>)result.Result;
                // The first format is preselected so Print works without a choice.
                LabelTypes.SelectedIndex = 0;
            });
        }

        private void Print_Click(object sender, RoutedEventArgs e)
        {
            var labelType = LabelTypes.SelectedItem as LabelTypeLDO;
            // With nothing selected, for example after a failed load, Print does nothing.
            if (labelType == null)
                return;
            var parameter = new PrintParameterLDO { Label = labelType.Value };
            ThreadProxy.Execute<string>(() =>
            {
                var label = _logisticsApi.PrintLabelByte(GetAccount(), parameter, _numbers.ToList(), _company.ToEmun<LogisticsCompanyLDO>());
                // The name is the company plus the local time to the second (yyyyMMddHHmmss), so
                // two prints for one company within the same second write the same file.
                var file = Path.Combine(Path.GetTempPath(), _company + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf");
                File.WriteAllBytes(file, label);
                return file;
            }, result =>
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                LogisticsClientHelper.OpenFile((string)result.Result);
                // The window closes with true only after the file was written and handed to
                // OpenFile.
                DialogResult = true;
            });
        }
    }
}
