/*
 * Prints shipping labels for a set of order ids chosen before the window opens. Clicking Build
 * starts one background request per id; each request signs a small JSON body, posts it to the
 * label service and, on an OK reply, opens the returned label link. The fields pendingCount and
 * hasFailed are shared by all the callbacks, so that the last reply to arrive hides the progress
 * bar and closes the dialog with a true result only if no request failed.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract.Entity;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System.Net;

namespace JSON.GTA.Logistics.WELVIRIO
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// The ids given to the constructor; each element becomes the Ids value of one request
        /// body.
        /// </summary>
        string[] Ids;
        /// <summary>
        /// Set to the number of ids before any request starts and lowered once per callback; when
        /// it reaches 0, every reply has arrived.
        /// </summary>
        int pendingCount;
        /// <summary>
        /// Set by any failing callback, so one failure keeps the dialog open even when the other
        /// requests succeed.
        /// </summary>
        bool hasFailed;
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            this.Ids = ids;
        }

        /// <summary>
        /// Resets the counters before the requests start, so a second click starts a fresh count.
        /// With an empty Ids array no request starts and no callback runs, so the progress bar
        /// stays shown.
        /// </summary>
        private void Build_Click(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在生成打印标签……";
            this.pendingCount = this.Ids.Length;
            this.hasFailed = false;
            for (var i = 0; i < this.Ids.Length; i++)
            {
                // One background request is started per id; the progress bar is closed and
                // DialogResult is set only after every reply has come back.
                ThreadProxy.Execute<String, bool>(GetBuildLable, GetPrintJsoData(this.Ids[i]), GetBuildLableCallback);
            }
        }
        void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            // Lowered before the error check, so a failed reply still counts toward completion.
            this.pendingCount--;
            if (result.HasError)
            {
                this.hasFailed = true;
                // Each failure shows its own message box, so three failed ids give three boxes.
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            // Earlier replies stop here; only the reply that brings the count to 0 goes on. For
            // example, with 3 ids the first two callbacks leave 2 and then 1, and the third
            // reaches 0.
            if (this.pendingCount > 0)
                return;
            this.IsShowProgressBar = false;
            if (!this.hasFailed)
                this.DialogResult = true;
        }
        /// <summary>
        /// 生成标签
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        bool GetBuildLable(String jsonData)
        {
            try
            {
                // Signs with the first account returned for the company. With no account, account
                // is null, the next line fails, and the catch below passes that error's message to
                // the callback.
                LogisticsAccount account = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccountsClient(Helper.Company)).FirstOrDefault();
                // ValidKey is computed from the exact body text sent in ReqBody together with the
                // account password.
                String validKey = Helper.UserMd5(jsonData, account.AccountPassword);
                using (var w = new NewWebClient(6000))
                {
                    w.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // The body is sent as form fields Action, UserName, ValidKey and ReqBody, and
                    // the reply is read as UTF-8 JSON.
                    var result = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(w.UploadData(Helper.GetUri("Label"),
                        Encoding.UTF8.GetBytes(String.Format("Action={0}&UserName={1}&ValidKey={2}&ReqBody={3}", "Label", account.AccountId,
                        validKey, jsonData)))));
                    // Only a msg value of "OK" counts as success; the label link in "labels" is
                    // opened and true is returned to the callback.
                    if (result.Value<String>("msg").Equals("OK"))
                    {
                        ProcessHelper.OpenUri(result["labels"].Value<String>());
                        return true;
                    }
                    // Any other msg becomes the exception text, which the callback then shows in a
                    // message box.
                    throw new Exception(result.Value<String>("msg"));
                }
            }
            catch (Exception ex)
            {
                // Rethrows only the message text, so the callback shows a plain message and not
                // the original exception type.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 获取生成标签的请求Data。
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        string GetPrintJsoData(String ids)
        {
            // Serializes an anonymous object to JSON with the given id string and a fixed UTF-8
            // encoding name.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                //日志ID列。用分号英文;间隔各ID
                Ids = ids,
                //内容编码。支持UTF-8或GB2312
                Enc = "UTF-8"
            });
        }
    }
}
