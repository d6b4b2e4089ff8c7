/*
 * Window that requests printable labels for a set of order codes. The user picks a content type
 * and a paper size; on Build, the selection is posted to batchGetLabelUrl on a worker thread and
 * the returned URL is opened. Success closes the window with DialogResult true, while errors are
 * shown in a message box and the window stays open.
 */
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.Imlb2c
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : JSON.GTA.ControlLibrary.BaseWindow
    {
        string[] Ids;
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            Ids = ids;

            label_content_type.ItemsSource = new Dictionary<string, string>()
            {
                {"1", "标签" },
                {"2", "报关单" },
                {"3", "配货单" },
                {"4", "标签+报关单"},
                {"5", "标签+配货单"},
                {"6", "标签+报关单+配货单" }
            };
            // Index 3 preselects key "4", label plus customs declaration.
            label_content_type.SelectedIndex = 3;
            label_type.ItemsSource = new Dictionary<string, string>() {
                            { "1", "10 * 10 标签" },
                            { "2", "A4纸张" },
                            { "3", "10 * 15 标签" }
            };
            // Index 0 preselects key "1", the 10 × 10 label.
            label_type.SelectedIndex = 0;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            IsShowProgressBar = true;
            ProgressMessage = "正在生成打印标签……";
            // GetPrintJsoData runs here on the UI thread, so the combo box values are read before
            // the worker starts.
            ThreadProxy.Execute<string, bool>(GetBuildLable, GetPrintJsoData(), GetBuildLableCallback);
        }

        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;
            if (result.HasError)
            {
                ControlLibrary.MessageBoxHelper.ShowDialogMessage(result.Error.Message);
            }
            else
            {
                DialogResult = true;
            }
        }

        private bool GetBuildLable(string jsonData)
        {
            try
            {
                JObject jObject = JObject.Parse(Helper.GetPostData("batchGetLabelUrl", jsonData));
                if (Helper.IsAskSuccess(jObject))
                {
                    LogisticsClientHelper.OpenUri(jObject.Value<string>("url"));
                    return true;
                }
                else
                {
                    throw new Exception(Helper.GetErrorMessage(jObject));
                }
            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so the callback's dialog shows the service or
                // parsing error text.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sends both selected values as strings, together with the order codes passed to the
        /// constructor.
        /// </summary>
        private string GetPrintJsoData()
        {
            return JsonConvert.SerializeObject(new
            {
                label_content_type = label_content_type.SelectedValue.ToString(),
                label_type = label_type.SelectedValue.ToString(),
                order_code_arr = Ids
            });
        }
    }
}
