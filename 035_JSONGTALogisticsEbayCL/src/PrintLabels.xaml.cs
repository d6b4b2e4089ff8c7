/*
 * Requests shipping labels for a set of tracking numbers and saves them as one PDF. Build_Click
 * checks the login, builds the JSON body from the checkboxes and label size, and passes it to
 * OnBuildLabel through ThreadProxy. BuildLabelCallback then clears the progress bar and either
 * shows an error or closes the window. The body uses the same customerId, sign and timestamp
 * layout as the package confirmation request, with tracking numbers, label size and option keys in
 * its data part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace JSON.GTA.Logistics.EbayCL
{
    public partial class PrintLabels : BaseWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Display text and code pairs bound to the labelSize list. GetPostData sends that list's
        /// SelectedValue as text in the labelSize field.
        /// </summary>
        static readonly IEnumerable<KeyValuePair<string, string>> PrintType = new KeyValuePair<string, string>[]{
			  new KeyValuePair<string,string>("A4","0"),
			  new KeyValuePair<string,string>("10*10","1")
		  };
        public PrintLabels(string[] singns)
        {
            InitializeComponent();
            // Tracking numbers, kept in order and sent unchanged as trackingNumberList.
            Singns = singns;
            this.labelSize.ItemsSource = PrintType;
        }
        private string[] Singns;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性变化通知
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void BuildLabelCallback(ThreadProxyCallbackResult result)
        {
            // Cleared before the result is checked, so the window is usable again in both cases.
            IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage("错误", result.Error.Message);
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Runs on a worker thread and shows the save dialog on the UI thread; cancelling returns
        /// false with no request made.
        /// </summary>
        private bool OnBuildLabel(string postData)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "*.pdf";
            dlg.Filter = "txt files(*.pdf)|*.pdf";
            dlg.RestoreDirectory = true;
            // The default file name is LogisticsCompany.Pass followed by the current time
            // formatted as yyyyMMddhhmmss.
            dlg.FileName = LogisticsCompany.Pass.ToString() + DateTime.Now.ToString("yyyyMMddhhmmss");
            // The dialog is shown through the Dispatcher because this method runs off the UI
            // thread, and only an explicit true result proceeds.
            if (Dispatcher.Invoke(new Func<bool?>(() => dlg.ShowDialog())) == true)
            {
                try
                {
                    var res = Helper.Webclient(Helper.Url + "GetLabelList", Helper.QueryParams(), postData);
                    var response = JObject.Parse(res);
                    List<byte[]> buffArray = new List<byte[]>();
                    // Result codes are checked at two levels: the whole response must be "200",
                    // and then each item in data must also be "200". The first failing item
                    // throws, and the labels already decoded are discarded.
                    if (response["status"]["resultCode"].Value<string>().Equals("200"))
                    {
                        foreach (var item in response["data"].Value<JArray>())
                        {
                            // Error text uses Helper.GetError for the code when it returns
                            // non-blank text, and otherwise falls back to the server's message.
                            // The same rule applies to the top-level status below.
                            if (item["resultCode"].Value<string>().Equals("200"))
                                buffArray.Add(Convert.FromBase64String(item["base64Str"].Value<string>()));
                            else
                                throw new Exception(string.IsNullOrWhiteSpace(Helper.GetError(item["resultCode"].Value<string>()))?
                                    item["message"] .Value<string>():
                                Helper.GetError( item["resultCode"].Value<string>()));
                        }
                        // Reached only when every item succeeded. The decoded buffers, in response
                        // order, go to JointBytes with the chosen path, and that path is then
                        // opened.
                        buffArray.JointBytes(dlg.FileName);
                        Helper.Open(dlg.FileName);
                        return true;
                    }
                    else
                        throw new Exception(string.IsNullOrWhiteSpace(Helper.GetError(response["status"]["resultCode"].Value<string>())) ?
                                response["status"]["message"].Value<string>() :
                            Helper.GetError(response["status"]["resultCode"].Value<string>()));

                }
                catch (Exception ex)
                {
                    // Errors are shown here and turned into false rather than rethrown, so they
                    // never reach BuildLabelCallback as result.Error.
                    MessageBoxHelper.ShowMessage(ex.Message);
                    return false;
                }
            }
            return false;
        }

        private string GetPostData()
        {
            var nameList = new List<string>();
            // Option keys are collected in a fixed order regardless of click order. For example,
            // checking nameZh and remark gives "nameZh,remark", and checking none gives an empty
            // string.
            if (this.nameZh.IsChecked == true) { nameList.Add("nameZh"); }
            if (this.nameEn.IsChecked == true) { nameList.Add("nameEn"); }
            if (this.property.IsChecked == true) { nameList.Add("property"); }
            if (this.remark.IsChecked == true) { nameList.Add("remark"); }
            var cus = Helper.GetCusPas();
            var data = new
            {
                customerId = cus[2],
                sign = "JSON-" + Helper.Tmestamp().ToString(),
                timestamp = Helper.Tmestamp(),
                data = new
                {
                    trackingNumberList = new ArrayList(), labelSize = this.labelSize.SelectedValue.ToString(), labelOptionKeys = string.Join(",", nameList.ToArray())
                }
            };
            
            foreach (var trackingNumber in Singns)
            {
                data.data.trackingNumberList.Add(trackingNumber);
            }
            return JsonConvert.SerializeObject(data);
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is requested and no progress is shown unless Helper.ValidationLogin passes.
            if (Helper.ValidationLogin())
            {
                IsShowProgressBar = true;
                ProgressMessage = "正在生成打印标签……";
                // GetPostData is evaluated here, on the UI thread, before the hand-off, so the
                // checkbox and list reads never happen on the worker.
                ThreadProxy.Execute(OnBuildLabel, GetPostData(), BuildLabelCallback);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请先输入Token及UserKey后再生成打印标签！");
            }
        }

    }
}
