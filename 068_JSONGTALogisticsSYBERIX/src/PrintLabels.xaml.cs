/*
 * Fetches label PDFs in bulk for a set of order ids and saves them to a file the user picks.
 * Build_Click shows progress and runs GetBuildLable through ThreadProxy, and GetBuildLableCallback
 * hides the progress, reports any error, and closes the window on true. GetBuildLable posts the
 * JSON from GetPrintJsoData. On ret "0" it asks for a file name and decodes each id's base64
 * label, then passes the collected bytes to LogisticsClientHelper.JointBytes with that file name
 * and offers to open it. Otherwise it throws with the service's msg and err_arr text.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using JSON.GTA.ControlLibrary;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using JSON.GTA.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using JSON.GTA.BLL;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
namespace JSON.GTA.Logistics.SYBERIX
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// The ids are used twice: they go into the request as order_id, and they are keys for
        /// finding each label in the reply.
        /// </summary>
        private string[] Ids;
        /// <summary>
        /// 运单打印页面初始化
        /// </summary>
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            Ids = ids;

        }
        /// <summary>
        /// 生成标签
        /// </summary>
        private void Build_Click(object sender, RoutedEventArgs e)
        {
            IsShowProgressBar = true;
            ProgressMessage = "正在生成打印标签……";
            // The payload is built here on the UI thread, before the work is handed to
            // ThreadProxy.
            ThreadProxy.Execute<string, bool>(GetBuildLable, GetPrintJsoData(), GetBuildLableCallback, null);

        }
        /// <summary>
        /// 生成标签回调通知
        /// </summary>
        /// <param name="result"></param>
        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;
            // Exceptions thrown in GetBuildLable reach this point as result.Error, including the
            // service's own error text.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // The dialog closes with true only when GetBuildLable wrote a label file; a cancelled
            // save dialog or a reply with no label leaves it open.
            if ((bool)result.Result)
            {
                DialogResult = true;
            }
        }


        /// <summary>
        /// 获取批量标签
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        private bool GetBuildLable(string jsonData)
        {
            try
            {
                string json = string.Empty;
                string postJson = GetPrintJsoData();
                using (NewWebClient Client = new NewWebClient(10000))
                {
                    Client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // The request body is the JSON encoded as UTF-8 and posted to
                    // "default/api/rto-do" under Helper.GetSubUri(). The reply is decoded as
                    // UTF-8.
                    var data = Client.UploadData(string.Format("{0}default/api/rto-do", Helper.GetSubUri()), "post", Encoding.UTF8.GetBytes(postJson));
                    json = Encoding.UTF8.GetString(data);
                }

                var jobject = JObject.Parse(json);
                // A ret of "0" means success; any other value goes to the error branch.
                if (jobject["ret"].Value<string>().ToString() == "0")
                {
                    // This dialog is shown on the UI thread through the Dispatcher, from within the
                    // ThreadProxy worker call.
                    SaveFileDialog dlg = new SaveFileDialog
                    {
                        Filter = "PDF文件|*.pdf",
                        FilterIndex = 0,
                        FileName = DateTime.Now.ToString(string.Format("'{0}'yyyyMMdd_HHmmss", Helper.Company))
                    };
                    if (Dispatcher.Invoke(new Func<bool?>(() => dlg.ShowDialog())) == true)
                    {
                        // Labels are gathered in the order of Ids, not the order of the reply.
                        List<byte[]> bytesList = new List<byte[]>();
                        var data = jobject["data"].Value<JObject>();
                        //保存到数组
                        foreach (var item in Ids)
                        {
                            try
                            {
                                // Each id's entry under data is expected to be base64 text. A
                                // missing or undecodable entry lands in the catch, which shows
                                // that id's reason from "fail", and the loop continues with the
                                // next id.
                                byte[] imageFileByteArray = Convert.FromBase64String(data[item].Value<string>());
                                bytesList.Add(imageFileByteArray);
                            }
                            catch (Exception)
                            {
                                var tipMsg = jobject["fail"].Value<JObject>()[item].Value<string>();
                                MessageBoxHelper.ShowMessage("错误", string.Join("\r\n", item, tipMsg));
                            }
                        }

                        // The merge runs only when bytesList passes IsEmptyAndGreaterThanZero;
                        // otherwise control falls through to return false.
                        if (bytesList.IsEmptyAndGreaterThanZero())
                        {
                            // JointBytes receives all collected byte arrays together with the
                            // chosen path.
                            LogisticsClientHelper.JointBytes(bytesList, dlg.FileName);
                            if (!string.IsNullOrWhiteSpace(dlg.FileName) && UserInterfaceFactory.Message.ConfirmYesNo("是否打开当前文档？(建议使用PDF阅读器打印文档)"))
                            {
                                JSON.GTA.ControlLibrary.ProcessHelper.OpenFile(dlg.FileName);
                            }
                            // True is returned only after the file has been written, which tells
                            // the callback to close the window.
                            return true;
                        }
                    }
                }
                else
                {
                    string str = string.Empty;
                    // The err_arr items are joined with no separator. For example, ["a","b"] gives
                    // "ab", so the message reads "msg:ab".
                    var errArray = jobject.Value<JArray>("err_arr");
                    if (errArray != null)
                    {
                        foreach (var item in errArray)
                        {
                            str += item;
                        }
                    }

                    throw new Exception(string.Format("{0}:{1}", jobject.Value<string>("msg"), str));

                }
            }

            catch (Exception ex)
            {
                // Each failure, including the one thrown just above, is rethrown as a new
                // Exception that carries only the message.
                throw new Exception(ex.Message);

            }


            // This is reached when the save dialog is cancelled or when no label bytes were
            // collected.
            return false;
        }

        /// <summary>
        /// 生成Post上传数据
        /// </summary>
        /// <returns></returns>
        private string GetPrintJsoData()
        {
            // The login window's OK_Click saves the key as the first element under Helper.Company,
            // and this reads that entry back.
            var revMsg = LogisticsClientHelper.Read(Helper.Company);
            var token = Helper.GetToken();
            // The payload carries data_str, a fixed logistics_type 1, control_str "batchGetLabel",
            // the token, and every id as the order_id array.
            var printData=new {data_str=revMsg[0],logistics_type=1,control_str="batchGetLabel",token_str=token,order_id=Ids};
            string postJson = JsonConvert.SerializeObject(printData);
            return postJson;
        }
    }
}
