/*
 * Lets the user pick a label paper type for a set of order codes, asks the carrier service for a
 * label PDF, and saves it where the user chooses. Build_Click shows the progress bar and hands
 * GetBuildLable to ThreadProxy, together with the form-encoded body built by GetPrintJsoData.
 * GetBuildLable posts that body, decodes the hex "data" field with hexToByte, and shows the save
 * dialog through the Dispatcher. GetBuildLableCallback then hides the progress bar, reports any
 * error, and closes the window with DialogResult true only when a file was written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// 订单号
        /// </summary>
        private string[] Ids;

        /// <summary>
        /// The ids are stored as given and read only later by GetPrintJsoData. The paper-type list
        /// is filled and its first entry selected, so the combo box has a selection before the
        /// first build.
        /// </summary>
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            Ids = ids;
            label_type.ItemsSource = new Dictionary<string, string> { { "RM", "热敏纸" }, { "A4", "A4纸张" } };
            label_type.SelectedIndex = 0;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在生成打印标签……";
            // GetPrintJsoData runs here on the UI thread, so the combo box selection is read
            // before the work moves to the background, and GetBuildLable receives the finished
            // string as its argument.
            ThreadProxy.Execute(GetBuildLable,GetPrintJsoData(), GetBuildLableCallback);
            
        }
        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // The result is the saved flag from GetBuildLable; a cancelled save dialog or an empty
            // PDF gives false and leaves the window open.
            if ((bool)result.Result)
            {
                this.DialogResult = true;
            }
        }
        /// <summary>
        /// 生成标签
        /// </summary>
        private bool GetBuildLable(string jsonData)
        {
            try
            {

                // The token header comes from the company's account marked IsDefault; with no such
                // account this is null and the next line throws, which ends up as the error
                // message in the callback.
                LogisticsAccount logisticsAccount = LogisticsClientHelper.GetAccounts(Helper.Company).FirstOrDefault(t => t.IsDefault);
                using (var http = new NewWebClient(60 * 100))
                {
                    http.Headers["Content-Type"] = "application/x-www-form-urlencoded; charset=UTF-8";
                    http.Headers["token"] = logisticsAccount.AccountPassword;
                    var buffer = System.Text.Encoding.UTF8.GetBytes(jsonData);
                    var response = http.UploadData(string.Format("{0}{1}", Helper.GetSubUri(), "getOrderBarData"), buffer);
                    var responseString = System.Text.Encoding.UTF8.GetString(response);
                    var json = Newtonsoft.Json.Linq.JObject.Parse(responseString);

                    // Value<string> renders a JSON true as the text "True"; any other value sends
                    // the service's "msg" text out as an exception.
                    if (json.Value<string>("success").Equals("True"))
                    {
                        bool saved = false;
                        byte[] pdfByte = hexToByte(json.Value<string>("data"));
                        if (pdfByte == null || pdfByte.Length == 0)
                        {

                            MessageBoxHelper.ShowDialogMessage("返回pdf文件流为空！请联系客服");
                        }
                        else
                        {
                            try
                            {
                                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                                saveFileDialog.Filter = "PDF文件|*.pdf";
                                saveFileDialog.FilterIndex = 0;
                                saveFileDialog.FileName = DateTime.Now.ToString("'YL_'yyyyMMdd_HHmmss");

                                // This method runs on a worker thread, so the dialog is shown
                                // through the window's Dispatcher and its bool? result is carried
                                // back; only an explicit OK (true) writes the file.
                                if (this.Dispatcher.Invoke(new Func<bool?>(() => saveFileDialog.ShowDialog())) == true)
                                {
                                    if (pdfByte.Length > 0)
                                    {
                                        File.WriteAllBytes(saveFileDialog.FileName, pdfByte);
                                        saved = true;
                                        try
                                        {
                                            // Failing to open the saved file is reported on its
                                            // own, so it does not turn an already saved PDF into a
                                            // failure.
                                            if (MessageBoxHelper.ConfirmYesNo(JSON.GTA.Lang.IsOpenFileName))
                                            {
                                                ProcessHelper.OpenFile(saveFileDialog.FileName);
                                            }
                                        }
                                        catch (Exception Err)
                                        {
                                            MessageBoxHelper.ShowMessage(Err.Message);
                                        }
                                    }

                                }

                            }
                            catch (Exception Err)
                            {
                                MessageBoxHelper.ShowDialogMessage(Err.ToString());
                            }

                        }
                        // Returns true only when the PDF was saved.
                        return saved;
                    }
                    else
                    {
                        throw new Exception(json.Value<string>("msg"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept, and that message is what GetBuildLableCallback shows.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads each pair of characters as one base-16 byte: "0aFF" gives {0x0A, 0xFF}. An
        /// odd-length string drops its last character, a non-hex pair makes Convert.ToByte throw a
        /// FormatException, and an empty string gives an empty array, which GetBuildLable reports
        /// as an empty PDF.
        /// </summary>
        public static byte[] hexToByte(string hexString)
        {
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        private string GetPrintJsoData()
        {
            // Each id is placed in front of the string built so far, so ids {"A","B"} give "B,A,"
            // (reversed order with a trailing comma). The ids are inserted into the form body
            // without escaping.
            string idstr = "";
            foreach (string id in Ids)
            {
                idstr = String.Join(",", new string[] { id, idstr });
            }
            string type = label_type.SelectedValue.ToString();
            return "orderCodes=" + idstr + "&type=" + type;
        }
    }
}
