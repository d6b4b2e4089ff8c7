/*
 * A dialog that requests printable labels for a fixed set of ids. Build_Click builds a form body
 * from the stored ids, hands the upload to ThreadProxy with a callback, and shows progress
 * meanwhile. GetBuildLable posts the body to the waybill/GetLabelsOnePage endpoint and opens the
 * returned singleUrl. The callback hides progress and either reports the error or closes the
 * dialog with DialogResult true.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace JSON.GTA.Logistics.VALNERIA
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        private string[] Ids;

        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            this.Ids = ids;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在生成打印标签……";
            // GetPrintJsoData runs here, before ThreadProxy takes over. Its string is the argument
            // passed to GetBuildLable.
            ThreadProxy.Execute<string, bool>(this.GetBuildLable, this.GetPrintJsoData(), this.GetBuildLableCallback);
        }

        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            this.IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }

            // Setting DialogResult closes a window opened with ShowDialog and returns true to the
            // code that opened it.
            DialogResult = true;

        }

        private bool GetBuildLable(string jsonData)
        {
            try
            {
                using (NewWebClient client = new NewWebClient(6000))
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

                    var ds = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(string.Format("{0}waybill/GetLabelsOnePage", Helper.GetSubUri()), "post", Encoding.UTF8.GetBytes(jsonData))));
                    // status is compared as a string, so only "200" succeeds. A missing status
                    // gives null, and the Equals call then throws; that failure reaches the
                    // callback like any other error.
                    if (ds.Value<string>("status").Equals("200"))
                    {
                        ProcessHelper.OpenUri(ds["data"].Value<string>("singleUrl"));
                        return true;
                    }
                    throw new Exception(ds.Value<string>("msg"));
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the non-200 case, reaches the callback as a plain
                // Exception that carries only the message text.
                throw new Exception(ex.Message);
            }
        }

        private string GetPrintJsoData()
        {
            string[] account = Helper.GetCusPas();
            LabelRequest<ArrayList> data = new LabelRequest<ArrayList>(new ArrayList());
            foreach (string id in this.Ids)
                data.code.Add(id);
            // account[0] is sent as apiKey. The id list is serialized to JSON and Base64-encoded
            // into the data field.
            return string.Format("apiKey={0}&data={1}", account[0], Helper.Base64(JsonConvert.SerializeObject(data)));
        }
    }
}
