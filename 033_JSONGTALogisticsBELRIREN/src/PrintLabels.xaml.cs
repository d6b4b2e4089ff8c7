/*
 * Lets the user choose a label format for a set of waybill numbers and asks the carrier's
 * getPrintPdf endpoint for a printable label. Build_Click reads the chosen format on the calling
 * thread and hands the JSON body to GetBuildLable through ThreadProxy. GetBuildLableCallback then
 * either shows the error text or sets DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using System.Windows;
using JSON.GTA.Logistics.Properties;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json;
using JSON.GTA.Entity;
using Newtonsoft.Json.Linq;
namespace JSON.GTA.Logistics.BELRIREN
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Waybill numbers given to the constructor, sent unchanged as waybillNoList.
        /// </summary>
        string[] Ids;
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            Ids = ids;
            label_type.ItemsSource = new Dictionary<string, string> { { "LABEL_10_10", "10 * 10 标签" }, { "LABEL_A4", "A4纸张" }, { "LABEL_10_15", "10 * 15 标签" } };
            // Preselecting the first entry means a format is already chosen before Build can be
            // clicked.
            label_type.SelectedIndex = 0;
        }
        private void Build_Click(object sender, RoutedEventArgs e)
        {
            IsShowProgressBar = true;
            ProgressMessage = "正在生成打印标签……";
            // GetPrintJsoData() is evaluated here, before Execute is entered, so label_type is
            // read on this thread and not inside GetBuildLable.
            ThreadProxy.Execute<string, bool>(GetBuildLable, GetPrintJsoData(), GetBuildLableCallback);
        }

        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            DialogResult = true;
        }

        private bool GetBuildLable(string jsonData)
        {
            try
            {
                // Only the account flagged IsDefault signs the request. With none, defAccount is
                // null and reading AccountId throws, and the catch below rewraps that exception.
                var defAccount = LogisticsClientHelper.GetAccounts(Helper.Company).FirstOrDefault(t => t.IsDefault);
                using (var client = new NewWebClient(6000))
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // The sign is the lowercase MD5 hex of AccountId, AccountPassword and the
                    // timestamp joined as UTF-8 text. The body is the JSON from GetPrintJsoData,
                    // posted as UTF-8.
                    var responseText = System.Text.Encoding.UTF8.GetString(client.UploadData(string.Format("{0}/cs/api/getPrintPdf?t={1}&custCode={2}&sign={3}", Helper.GetSubUri(), BELRIRENLogistics.ToTimestamp(), defAccount.AccountId, GetMD5(System.Text.Encoding.UTF8.GetBytes(defAccount.AccountId + defAccount.AccountPassword + BELRIRENLogistics.ToTimestamp().ToString()))), "post", System.Text.Encoding.UTF8.GetBytes(jsonData)));
                    var json = JObject.Parse(responseText);
                    if (json.Value<string>("code").Equals("200"))
                    {
                        // Only the labelUrl of the first data element is opened, even when several
                        // waybills were sent.
                        ProcessHelper.OpenUri(json.Value<JArray>("data")[0].Value<string>("labelUrl"));
                        return true;
                    }
                    else
                    {
                        throw new Exception(json.Value<string>("msg"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrowing as a plain Exception keeps only the message, which is all the
                // callback displays.
                throw new Exception(ex.Message);
            }

        }

        string GetPrintJsoData()
        {
            return JsonConvert.SerializeObject(new { labelType = label_type.SelectedValue.ToString(), waybillNoList = Ids });
        }

        public static string GetMD5(byte[] data)
        {
            var hash = MD5.Create().ComputeHash(data);
            var result = new System.Text.StringBuilder();
            foreach (var b in hash)
            {
                // Each of the 16 hash bytes becomes two lowercase hex digits, giving a
                // 32-character string.
                result.Append(b.ToString("x2"));
            }
            return result.ToString();
        }
    }
}
