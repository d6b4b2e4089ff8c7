/*
 * Lets the user pick a label size, fetches a label for each id, saves them together as one PDF
 * file and offers to open it. Build_Click shows a progress message and hands GetBuildLable to
 * ThreadProxy with the ids and the chosen size code. GetBuildLable asks for the save path through
 * the Dispatcher. GetBuildLableCallback hides the progress, then shows an error or closes the
 * window.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.ChinaPostalNew;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Ids given by the caller; each one is requested separately when labels are built.
        /// </summary>
        private string[] Ids;

        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            this.Ids = ids;
            // Each Channel shows a size and carries the code passed to Helper.GetPostData: "RM"
            // for 10*10 and "A4" for A4. Selecting index 0 makes 10*10 the default, so
            // SelectedItem is set before the first click.
            labelSize.ItemsSource = new List<Channel>(){
            new Channel("10*10","RM"),
                new Channel("A4","A4")
            };
            labelSize.SelectedIndex = 0;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            IsShowProgressBar = true;
            ProgressMessage = "正在生成打印标签……";

            // The size code is read here from the combo box and passed in as an argument, so
            // GetBuildLable never reads the control.
            ThreadProxy.Execute<string[], string, bool>(this.GetBuildLable, Ids,(labelSize.SelectedItem as Channel).ChannelCode, this.GetBuildLableCallback, null);
        }

        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;

            if (result.HasError)
            {
                MessageBoxHelper.ShowDialogMessage(result.Error.Message, null);
                return;
            }

            // Setting DialogResult closes the window. GetBuildLable returns true only when a label
            // file was written, so a cancelled save dialog leaves the window open.
            if ((bool)result.Result)
            {
                DialogResult = true;
            }
        }

        private bool GetBuildLable(string[] jsonData,string Code)
        {
            try
            {
                // The default file name is the company text, quoted as a literal inside a DateTime
                // format, followed by the current time as yyyyMMdd_HHmmss digits.
                SaveFileDialog dialog = new SaveFileDialog()
                {
                    Filter = "PDF文件|*.pdf",
                    FilterIndex = 0,
                    FileName = DateTime.Now.ToString(string.Format("'{0}'yyyyMMdd_HHmmss", Helper.Company))
                };

                // The dialog is shown through the window's Dispatcher because this method runs
                // through ThreadProxy. Cancelling skips every request and returns false, which
                // keeps the window open.
                if (Dispatcher.Invoke(new Func<bool?>(() => dialog.ShowDialog())) == true)
                {
                    var list = new List<Byte[]>();
                    var errorMessageList = new List<string>();
                    
                    foreach (var json in jsonData)
                    {
                        // Each id is posted with the size code and the reply parsed as JSON. A
                        // success reply carries the label as a hex string in "data", which is
                        // turned into bytes.
                        var item = JObject.Parse(Helper.GetPostData(json,Code));

                        if (item["success"].Value<bool>())
                        {
                            list.Add(Helper.HexStringToByteArray(item["data"].Value<string>()));
                        }
                        else
                        {
                            // Failures are collected rather than stopping the loop, formatted as
                            // id:err_code:msg, and shown together once every id has been tried.
                            errorMessageList.Add(string.Format("{0}:{1}:{2}", json, item["err_code"].Value<string>(), item["msg"].Value<string>()));
                        }
                    }

                    if (errorMessageList.Count > 0)
                    {
                        MessageBoxHelper.ShowMessage(string.Join("\r\n", errorMessageList));
                    }

                    // The label byte arrays are joined into the chosen file only when the list
                    // passes IsEmptyAndGreaterThanZero. Otherwise the method falls through to
                    // false.
                    if (list.IsEmptyAndGreaterThanZero())
                    {
                        string fileName = dialog.FileName;

                        LogisticsClientHelper.JointBytes(list, fileName);

                        if (!string.IsNullOrWhiteSpace(fileName) && UserInterfaceFactory.Message.ConfirmYesNo("是否打开当前文档？(建议使用PDF阅读器打印文档)"))
                        {
                            ProcessHelper.OpenFile(fileName);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is rethrown as a plain Exception with the same message text, which
                // is what GetBuildLableCallback shows from result.Error.Message.
                throw new Exception(ex.Message);
            }

            return false;
        }
    }
}
