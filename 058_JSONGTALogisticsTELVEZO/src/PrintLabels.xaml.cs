/*
 * Window that requests reprinted labels for a set of bill codes and lets the user save the
 * returned PDF. Build_Click builds the request JSON and runs GetBuildLable on a worker through
 * ThreadProxy; GetBuildLable posts to the platform's Label.Reprint endpoint, decodes the first
 * shipment item's base64 content and opens a save dialog through the Dispatcher.
 * GetBuildLableCallback then hides the progress bar and either shows the error or closes the
 * window with DialogResult true once a file has been saved.
 */
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows;


namespace JSON.GTA.Logistics.TELVEZO
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Bill codes passed in by the caller; each becomes one billCode entry in the request.
        /// </summary>
        private string[] Ids;
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            this.Ids = ids;
        }

        /// <summary>
        /// 生成标签按钮单击事件
        /// </summary>
        private void Build_Click(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在生成打印标签……";
            // GetPrintJsoData runs here on the UI thread and its JSON is handed to the worker as
            // the argument; the callback receives the bool result.
            JSON.GTA.Utilities.ThreadProxy.Execute<string, bool>(this.GetBuildLable, this.GetPrintJsoData(), this.GetBuildLableCallback, null);
        }

        /// <summary>
        /// 当标签生成完毕后进行后续处理
        /// </summary>
        /// <param name="result"></param>
        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            //停止等待
            this.IsShowProgressBar = false;
            //判断是否有异常
            if (result.HasError)
            {
                //弹出异常信息
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else if ((bool)result.Result)
            {
                //让出窗口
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
                string GetJson = string.Empty;
               string PrintJson = GetPrintJsoData();

               using (var wc = new NewWebClient(10000))          //自定义的webclient 超时
               {
                   wc.Headers[HttpRequestHeader.ContentType] = "application/json";                 
                   // The URL is the GetSubUri base plus "rest/v2.Label.Reprint"; unlike
                   // Helper.RequestClient, no signature or token headers are added.
                   GetJson = System.Text.Encoding.UTF8.GetString(wc.UploadData(
                       string.Format("{0}rest/v2.Label.Reprint",Helper.GetSubUri()),
                                                  "post",
                                                    System.Text.Encoding.UTF8.GetBytes(PrintJson)));
               }

               // Expects labelReprintResponse.bd in the reply; a missing node or non-JSON text
               // throws, and the outer catch rethrows it with only its message.
               var result = (JObject.Parse(GetJson)["labelReprintResponse"]).Value<JObject>()["bd"].Value<JObject>();

               var status = result["responseStatus"].Value<JObject>();              //返回给客户服务器状态;

               // The status code is compared as the string "200"; any other code falls through to
               // the exception below.
               if (status["code"].Value<String>().ToString() == "200")         //成功
               {
                   bool saved = false;
                   // Only shipmentItems[0] is decoded; content that is not valid base64 throws
                   // FormatException.
                   byte[] Label = Convert.FromBase64String(result["shipmentItems"].Value<JArray>()[0]["content"].Value<string>());
                   if (Label == null || Label.Length == 0)
                   {
                       MessageBoxHelper.ShowDialogMessage("返回pdf文件流为空！请联系客服", null);
                   }
                   else
                   {
                       #region "下载打印"                          
                       try
                       {                         
                           var dialog = new SaveFileDialog();
                           dialog.Filter = "PDF文件|*.pdf";
                           dialog.FilterIndex = 0;
                           // The quoted 'TELVEZO_' is a literal prefix, so the default name is
                           // TELVEZO_ followed by the local time as yyyyMMdd_HHmmss.
                           dialog.FileName = DateTime.Now.ToString("'TELVEZO_'yyyyMMdd_HHmmss");

                           // The save dialog opens on the UI thread through the Dispatcher.
                           if (this.Dispatcher.Invoke(new Func<bool?>(() => dialog.ShowDialog())) == true)
                           {
                               // SaveFile
                               File.WriteAllBytes(dialog.FileName, Label);
                               // saved turns true once the bytes are written, whether or not the
                               // user then opens the file; cancelling the dialog or any failure
                               // here leaves it false, so the window stays open.
                               saved = true;

                               if (MessageBoxHelper.ConfirmYesNo(Lang.IsOpenFileName))
                               {
                                   //打开文件
                                   ProcessHelper.OpenFile(dialog.FileName);
                               }
                           }
                       }
                       catch (Exception ex)
                       {
                           MessageBoxHelper.ShowDialogMessage(ex.ToString(), null);
                       }
                       #endregion
                   }

                   return saved;
               }
               // message and messageDetails are joined with no separator.
               throw new Exception(status["message"].Value<string>() + status["messageDetails"].Value<string>());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }                   

        /// <summary>
        /// Builds the LABELREPRINT request: hd carries the customer code, version, language and
        /// local request time with its offset, and bd carries the credentials plus one object per
        /// id, so ids A1 and B2 give billCodes [{"billCode":"A1"},{"billCode":"B2"}].
        /// </summary>
        private string GetPrintJsoData()
        {
            // Entries 2, 3 and 4 of the saved array are used, so Read must return at least five
            // entries here or an IndexOutOfRangeException is thrown.
            string[] strPC = LogisticsClientHelper.Read(Helper.Company);

            ArrayList BillCode = new ArrayList();

            foreach (var id in this.Ids)
            {
                
                var jsa = new { billCode = id };
                BillCode.Add(jsa);
            }
            var jsonData = new
            {
                labelReprintRequest = new
                {
                    hd = new
                    {
                        requestType = "LABELREPRINT",
                        requestTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        customerCode = strPC[2],
                        version = "1.4",
                        language = "zh_CN"
                    },
                    bd = new
                    {
                        userName = strPC[3],
                        password = strPC[4],
                        billCodes = BillCode
                    }
                }
            };

            return JsonConvert.SerializeObject(jsonData);
        }
    }
}
