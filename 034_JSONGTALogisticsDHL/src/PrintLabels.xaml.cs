/*
 * Requests a DHL label reprint for the shipment ids given to the constructor and lets the user
 * save the returned PDF. Build_Click shows the progress bar and runs GetBuildLable through
 * ThreadProxy with the JSON from GetPrintJsoData. GetBuildLableCallback then hides the progress
 * bar, shows any error, and closes the window with true only when the file was saved. The request
 * uses the token and account ids stored by the login dialog.
 */
using System;
using System.Collections;



using System.IO;

using System.Net;

using System.Text;


using System.Windows;

using JSON.GTA.Controls;

using JSON.GTA.ControlLibrary;

using JSON.GTA.Utilities;

using Microsoft.Win32;

using Newtonsoft.Json;

using Newtonsoft.Json.Linq;



namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Shipment ids to reprint; each becomes one shipmentItems entry in the request.
        /// </summary>
        string[] Ids;
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            this.Ids = ids;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在生成打印标签……";
            ThreadProxy.Execute<string, bool>(GetBuildLable, GetPrintJsoData(), GetBuildLableCallback, null);
        }

        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            this.IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // A cancelled save dialog or an empty PDF leaves the window open so the user can try
            // again.
            if ((bool)result.Result)
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Returns true only when the label file was saved; the save dialog and its message boxes
        /// are shown on the UI thread. Only a non-success status or an exception reaches the
        /// callback as an error.
        /// </summary>
        private bool GetBuildLable(string jsonData)
        {
            try
            {
                string jsonResult = string.Empty;
                string jsonsenddata = GetPrintJsoData();
                using (NewWebClient wc = new NewWebClient(10000))
                {
                    wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // UploadData with "post" sends the JSON body, and the response is decoded as
                    // UTF-8.
                    jsonResult = Encoding.UTF8.GetString(wc.UploadData($"{Helper.GetSubUri()}rest/v2.Label.Reprint", "post", Encoding.UTF8.GetBytes(jsonsenddata)));
                }
                JObject jdata = JObject.Parse(jsonResult)["labelReprintResponse"].Value<JObject>()["bd"].Value<JObject>();
                JObject jstatu = jdata["responseStatus"].Value<JObject>();
                // Success here is code "200" under labelReprintResponse.bd.responseStatus, which
                // differs from the success code of the login call.
                if (jstatu["code"].Value<string>().ToString() == "200")
                {
                    bool saved = false;
                    // The PDF is read from the first shipmentItems element. An empty content
                    // string decodes to an empty array and takes the message branch.
                    byte[] b = Convert.FromBase64String(jdata["shipmentItems"].Value<JArray>()[0]["content"].Value<string>());
                    if (b == null || b.Length == 0)
                    {
                        MessageBoxHelper.ShowDialogMessage("返回pdf文件流为空！请联系客服");
                    }
                    else
                    {
                        try
                        {
                            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                            saveFileDialog1.Filter = "PDF文件|*.pdf";
                            saveFileDialog1.FilterIndex = 0;
                            // The quoted DHL_ is literal text, followed by the current time
                            // formatted as yyyyMMdd_HHmmss.
                            saveFileDialog1.FileName = DateTime.Now.ToString("'DHL_'yyyyMMdd_HHmmss");
                            if (this.Dispatcher.Invoke(new Func<bool?>(() => saveFileDialog1.ShowDialog())) == true)
                            {
                                File.WriteAllBytes(saveFileDialog1.FileName, b);
                                // saved becomes true right after WriteAllBytes succeeds, so a
                                // later failure while opening the file still counts as saved.
                                saved = true;
                                if (MessageBoxHelper.ConfirmYesNo(Lang.IsOpenFileName))
                                {
                                    ProcessHelper.OpenFile(saveFileDialog1.FileName);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBoxHelper.ShowDialogMessage(ex.ToString());
                        }
                    }

                    return saved;
                }
                else
                {
                    throw new Exception(jstatu["message"].Value<string>() + jstatu["messageDetails"].Value<string>());
                }
            }
            catch (Exception ex)
            {
                // Rewrapped with only the message, so the callback's error text is the server's
                // message and details, or the message of the underlying exception.
                throw new Exception(ex.Message);
            }
        }

        private string GetPrintJsoData()
        {
            // Indexes 2, 3 and 4 are the token, the sold-to id and the pickup id, in the order
            // LoginWindow saves them.
            string[] Cus = LogisticsClientHelper.Read(Helper.Company);
            ArrayList Documents = new ArrayList();

            foreach (var item in Ids)
            {
                var shipmentItems = new { shipmentID = item };
                Documents.Add(shipmentItems);
            }
            // Serializes to {labelReprintRequest:{hdr:{...},bd:{soldToAccountId, pickupAccountId,
            // shipmentItems:[{shipmentID}]}}}, with names exactly as written. The zzz specifier
            // adds the local UTC offset, such as +08:00.
            var request = new
            {
                labelReprintRequest = new
                {
                    hdr = new
                    {
                        messageType = "LABELREPRINT",
                        messageDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        accessToken = Cus[2],
                        messageVersion = "1.4",
                        messageLanguage = "zh_CN"
                    },
                    bd = new
                    {
                        soldToAccountId = Cus[3],
                        pickupAccountId = Cus[4],
                        shipmentItems = Documents
                    }
                }
            };
            string jsonSaveorder = JsonConvert.SerializeObject(request);
            return jsonSaveorder;
        }
    }
}
