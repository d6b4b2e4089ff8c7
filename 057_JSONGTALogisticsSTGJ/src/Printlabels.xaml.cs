/*
 * Asks the server for label URLs for the order numbers given to the constructor and writes them
 * into one PDF chosen by the user. Build_Click starts GetBuildLable on a worker thread through
 * ThreadProxy, using the request JSON from GetPrintJsoData. GetBuildLableCallback then hides the
 * progress bar and shows any error. It closes the window with DialogResult true only when a file
 * was produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using Newtonsoft.Json.Linq;
using JSON.GTA.BasicLibrary;
using System.Windows.Threading;
namespace JSON.GTA.Logistics.STGJ
{
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Order numbers passed in by the caller; GetPrintJsoData joins them with commas into the
        /// request.
        /// </summary>
        string[] Ids;
        
        
        
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            Ids = ids;
        }
        private void Build_Click(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在生成打印标签……";
            // GetPrintJsoData runs here on the UI thread before the worker starts. The progress
            // bar stays on until the callback clears it.
            ThreadProxy.Execute<string, bool>(GetBuildLable, GetPrintJsoData(), GetBuildLableCallback);
        }
        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            this.IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                return;
            }
            // A false result means the user cancelled the save dialog or no label URL came back,
            // and the window stays open for another try.
            if (!(bool)result.Result)
            {
                return;
            }
            this.DialogResult = true;
        }

        /// <summary>
        /// This runs on the worker thread started by Build_Click; the SaveFileDialog is shown on
        /// the UI thread through the Dispatcher. It returns true only when a label file was
        /// produced, and only then does the callback set DialogResult.
        /// </summary>
        private bool GetBuildLable(string jsonData)
        {
            try
            {
                // The suggested file name puts Helper.Company in single quotes, so the date format
                // treats it as literal text, followed by the current date and time in
                // yyyyMMdd_HHmmss form.
                var sfd = new Microsoft.Win32.SaveFileDialog()
                {
                    Filter = "PDF文件|*.pdf",
                    FilterIndex = 0,
                   
                    FileName = DateTime.Now.ToString(string.Format("'{0}'yyyyMMdd_HHmmss", Helper.Company))
                };
                
                // SaveFileDialog is shown on the UI thread through Dispatcher.Invoke, and this
                // worker waits for the user's choice.
                var result = this.Dispatcher.Invoke(new Func<bool?>(() => sfd.ShowDialog()));


                if (result == true)
                {
                    var ls_Url = new List<string>();


                    var reqbody = Helper.RequestClient("getOrderLabelUrl", jsonData);

                    JArray jsonresult = null;
                    // A successful reply is a JSON array. When the body cannot be parsed as an
                    // array, it is read as an object, and its code and message become an exception
                    // that the outer catch rethrows with the same message.
                    try
                    {
                        jsonresult = JArray.Parse(reqbody);
                    }
                    catch
                    {
                        var jobject = JObject.Parse(reqbody);

                        throw new Exception(jobject.Value<string>("code") + ":" + jobject.Value<string>("message"));

                    }
                    var errorMsg = new List<string>();
                    // Items with code "0" contribute their url. Every other item is reported as
                    // code:message but does not stop the remaining URLs from being joined into the
                    // file.
                    foreach (var item in jsonresult)
                    {
                        if (item.Value<string>("code").Equals("0"))
                        {
                            ls_Url.Add(item.Value<string>("url"));
                        }
                        else
                        {
                            errorMsg.Add(item.Value<string>("code") + ":" + item.Value<string>("message"));
                        }
                    }
                    if (errorMsg.Count > 0)
                    {
                        MessageBoxHelper.ShowMessage("错误", string.Join("\r\n", errorMsg));
                    }
                    if (ls_Url.IsEmptyAndGreaterThanZero())
                    {
                        LogisticsClientHelper.JointPdfs(ls_Url, sfd.FileName);
                        if (string.IsNullOrWhiteSpace(sfd.FileName) == false && GTA.UserInterfaceFactory.Message.ConfirmYesNo("是否打开当前文档？(建议使用PDF阅读器打印文档)"))
                        {
                            ControlLibrary.ProcessHelper.OpenFile(sfd.FileName);
                        }
                        return true;
                    }
                };
                return false;
            }

            catch (Exception ep)
            {
                throw new Exception(ep.Message);
            }
        }

        string GetPrintJsoData()
        {
            // For ids A1 and B2 this builds {"orderNos":"A1,B2","language":""}.
            return JsonConvert.SerializeObject(new
            {
                orderNos = string.Join(",", Ids),
                language = ""
            }
            );
        }
    }
}
