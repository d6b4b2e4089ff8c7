/*
 * Generates shipping labels for a set of order codes and opens each label link the server returns.
 * Build_Click queues one ThreadProxy job per code, and every job uses GetBuildLable as its worker
 * and GetBuildLableCallback as its callback. Each job signs a form post with the company's first
 * logistics account and a timestamp taken when the window was built, then opens the URL from the
 * reply. The callback shows any error; otherwise it closes the window with a positive dialog
 * result.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JSON.GTA.API.Contract.Entity;
using System.Net;

namespace JSON.GTA.Logistics.ZENMEREL
{
    /// <summary>
    /// Interaction logic for PrintLabels.xaml
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Order codes given to the constructor; each one becomes its own label request.
        /// </summary>
        string[] Ids;
      /// <summary>
      /// Unix time in milliseconds, captured once when the window is created and reused by every
      /// request from it; 1.5 seconds past the epoch would give "1500".
      /// </summary>
      string currenttimemillis = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString();
        public PrintLabels(string[] ids)
        {
            this.InitializeComponent();
            this.Ids = ids;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在生成打印标签……";
            for (int i = 0; i < Ids.Length; i++)
            {
                // Each code gets its own background job, and every job reports to the same
                // callback.
                JSON.GTA.Utilities.ThreadProxy.Execute(GetBuildLable, Ids[i], GetBuildLableCallback);
            }
        }

        private void GetBuildLableCallback(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            // The bar is hidden by whichever callback runs first, without counting how many codes
            // are still outstanding.
            this.IsShowProgressBar = false;
            if (result.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // The first label closes the window; a later callback finds it already closed.
            if (this.DialogResult == true) return;
            this.DialogResult = true;
        }

        #region 热敏打印
        /// <summary>
        /// 热敏打印
        /// </summary>
        private bool GetBuildLable(String jsonData)
        {
            try
            {
                // The account is the first one listed for Helper.Company, and its id and password
                // feed the token below.
                LogisticsAccount account = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccountsClient(Helper.Company)).FirstOrDefault();
 
                string appToken = Helper.UserMd5(account.AccountId, account.AccountPassword, currenttimemillis);
                // The single code is wrapped as a one-element JSON array inside a form body, for
                // example codes=["A1"].
                string jsonParam = string.Format("appId={0}&appToken={1}&timestamp={2}&codes=[\"{3}\"]",
                        account.AccountId, appToken, currenttimemillis,
                        jsonData);
 
                    using (NewWebClient client = new NewWebClient(6000))
                    {
               
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=utf-8";
                    JObject o2 = JObject.Parse((Encoding.UTF8.GetString(client.UploadData(Helper.GetUri("ZenmerelErpInterface/erp/batchGetlabel.do"), Encoding.UTF8.GetBytes(jsonParam)))));
                    JArray datas = o2["data"].Value<JArray>();
                    // The top-level success flag is compared as the string "true", and data must
                    // hold at least one entry; only the first entry is ever read, because both
                    // branches inside the loop leave the method.
                    if (o2["success"].Value<string>().Equals("true") && datas.Any())
                    {
                        foreach (var item in datas)
                        {
                            if (item["success"].Value<bool>())
                            {
                                ProcessHelper.OpenUri(item["url"].Value<string>());
                                return true;
                            }
                            else
                            {
                                throw new Exception(item["msg"].Value<string>());
                            }
                        }
                        return false;
                    }
                    else
                    {
                        throw new Exception(o2["errorMsg"].Value<string>());
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is rethrown as a plain Exception carrying only the message, which is
                // all the callback displays.
                throw new Exception(ex.Message);
            }
        }
        #endregion

    }
}
