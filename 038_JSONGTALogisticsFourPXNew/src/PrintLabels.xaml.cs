/*
 * Fetches a PDF label for each given order number from the carrier service and merges them into
 * one PDF that the user saves. The constructor fills two combo boxes with pairs of display text
 * and value. Build_Click passes the selected values and three check-box flags to GetLable through
 * ThreadProxy.Execute, with GetLableCallback as the completion handler. GetLable asks for the save
 * path through the Dispatcher, requests each order's label with the default account, collects the
 * returned label locations and joins them into the chosen file. The progress bar is switched on
 * before the work starts and switched off in the callback.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Utilities;
using Microsoft.Win32;

namespace JSON.GTA.Logistics.FourPXNew
{
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Label size choices: the first string of each pair is the display text and the second is
        /// the size code for the request.
        /// </summary>
        private static readonly IEnumerable<KeyValuePair<string, string>> PrintType = new[] 
        {
            new KeyValuePair<string, string>("标签纸,80.5mm*90mm", "label_80x90"),
            new KeyValuePair<string, string>("A4", "a4")
        };
        /// <summary>
        /// Label layout choices, sent as lang_code: an integrated label, or the label and the
        /// customs declaration kept separate.
        /// </summary>
        private static readonly IEnumerable<KeyValuePair<string, string>> Cententtype = new[] 
        {
            new KeyValuePair<string, string>("一体化标签（Integrated label）", "IL"),
            new KeyValuePair<string, string>("标签与报关分开（Separate label)", "SL")
        };
        public string[] orderNumbers;
        public PrintLabels(string[] numbers)
        {
            // Null and empty both throw, so orderNumbers always holds at least one order number once the
            // window exists.
            if (numbers == null || numbers.Length == 0) { throw new ArgumentNullException("numbers"); }
            orderNumbers = numbers;
            InitializeComponent();
            // Index 0 preselects the label-paper size and the integrated layout, so Build_Click
            // finds a selection even if the user changes nothing.
            labelSize.ItemsSource = PrintType;
            labelSize.SelectedIndex = 0;
            cententtype.ItemsSource = Cententtype;
            cententtype.SelectedIndex = 0;
        }

        private void Build_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            IsShowProgressBar = true;
            // GetLable reaches the UI only through Dispatcher.Invoke, so the control values are
            // read here and passed in the order content type, size, then the three flags.
            ThreadProxy.Execute(GetLable, cententtype.SelectedValue.ToString(), labelSize.SelectedValue.ToString(), Time_Peihuo.IsChecked.Value, ckb_Peihuo.IsChecked.Value, actualweight_Copy.IsChecked.Value, GetLableCallback);
        }
        private void GetLable(string arg1, string arg2, bool arg3, bool arg4, bool arg5)
        {
            // Every order is fetched with the first account marked default. With none, the
            // exception reaches GetLableCallback as result.HasError.
            LogisticsAccount Default = Helper.GetAccounts().FirstOrDefault(o => o.IsDefault);
            if (Default == null)
            {
                throw new Exception("未填写帐号，麻烦去提交界面填写帐号");
            }

            var sfd = new Microsoft.Win32.SaveFileDialog { Filter = "PDF文件|*.pdf", FilterIndex = 0 };
            // The text of LogisticsCompany.FourPX is wrapped in quotes so its letters are not read
            // as format codes. It is followed by the date as yyyyMMdd, an underscore and the
            // 24-hour time as HHmmss.
            sfd.FileName = DateTime.Now.ToString("'" + LogisticsCompany.FourPX + "'yyyyMMdd_HHmmss");
            // The dialog runs on the UI thread and its bool? comes back here. Any result other
            // than true, such as a cancel, skips every request, and the method ends without an
            // error.
            if (Dispatcher.Invoke(new Func<bool?>(() => sfd.ShowDialog())) == true)
            {
                var readPath = new List<string>();
                foreach (var orderNumber in orderNumbers)
                {
                    // This anonymous object is serialized as the request body. The three booleans
                    // become "Y" or "N", and is_auto_weight is always "Y".
                    var contents = new
                    {
                        order_sn = orderNumber,
                        lang_code = arg1,
                        label_type = "PDF",
                        size = arg2,
                        has_time_service = arg3? "Y" : "N",
                        has_ol_phone_noti = arg4? "Y" : "N",
                        is_copy_weight = arg5? "Y" : "N",
                        is_auto_weight = "Y"
                    };
                    var postData = Helper.GetPostData("ds.xms.label.get", Default.AccountId, JsonConvert.SerializeObject(contents));
                    JObject ob = JObject.Parse(postData);
                    // The result "1" means success. The label location is then read from
                    // data.label_url_info.logistics_label and added to readPath.
                    if (ob["result"].Value<string>().Equals("1"))
                    {
                        readPath.Add(ob["data"]["label_url_info"]["logistics_label"].Value<string>());
                    }
                    else
                    {
                        var reply = new List<string>();
                        // Each error becomes "code：message" on its own line, so two errors give a
                        // two-line message. The loop then moves on to the next order.
                        foreach (var item in ob["errors"].Value<JArray>())
                        {
                            reply.Add(item["error_code"].Value<string>() + "：" + item["error_msg"].Value<string>());
                        }
                        MessageBoxHelper.ShowMessage("订单" + orderNumber + "获取标签失败", string.Join("\r\n", reply));
                    }
                }

                var savePath = sfd.FileName;
                // Labels are merged in the order of orderNumbers, leaving out the orders that failed.
                LogisticsClientHelper.JointPdfs(readPath, savePath);
                if (!string.IsNullOrWhiteSpace(savePath))
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否打开当前文档？(建议使用PDF阅读器打印文档)"))
                    {
                        ProcessHelper.OpenFile(savePath);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the progress bar and shows the message of any exception from GetLable, such as the
        /// missing-account one, leaving the window open. Otherwise, when Result is not null,
        /// setting DialogResult closes a window that was opened with ShowDialog.
        /// </summary>
        private void GetLableCallback(ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;
            if (result.HasError)
            {
                //获取失败
                MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                return;
            }
            if (result.Result != null)
            {
                DialogResult = true;
            }
        }
    }
}
