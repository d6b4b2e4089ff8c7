/*
 * Shows a dialog where the user picks label content and paper format for a set of package codes,
 * then opens the label file the service returns. Build_Click turns the selections and codes into
 * JSON and passes it to ThreadProxy.Execute. GetBuildLable does the work and GetBuildLableCallback
 * handles the result. The callback hides progress, then either shows the error and keeps the
 * window open or closes the window with a true result.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.FourPXOverseasNEW
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Package codes passed in by the caller; they are sent as "hawb".
        /// </summary>
        private string[] Ids;
        public PrintLabels(string[] ids)
        {
            InitializeComponent();

            this.Ids = ids;

            this.label_content_type.ItemsSource = new Dictionary<String, String>()
            {
                {"1","标签"},
                {"2","报关单"},
                {"3","配货单"},
                {"4","标签+报关单"},
                {"5","标签+配货单"},
                {"6","标签+报关单+配货单"}
            };
            // Index 3 preselects the fourth listed entry, "4" (label plus customs form).
            this.label_content_type.SelectedIndex = 3;

            this.label_type.ItemsSource = new Dictionary<string, string>()
            {
                {"1","10 * 10 标签"},
                {"2","A4纸张"},
                {"3","10 * 15 标签"}
            };
            // Index 0 preselects the first paper format, "1".
            this.label_type.SelectedIndex = 0;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {

            IsShowProgressBar = true;
            ProgressMessage = "正在生成打印标签……";
            // GetPrintJsoData runs here, before the hand-off, so the combo boxes are read on the
            // calling thread. Its string becomes the argument of GetBuildLable.
            JSON.GTA.Utilities.ThreadProxy.Execute<string, bool>(GetBuildLable, GetPrintJsoData(), GetBuildLableCallback, null);
        }

        private void GetBuildLableCallback(ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;
            if (result.HasError)
            {
                // On failure the window stays open, so the user can change options and try again.
                MessageBoxHelper.ShowDialogMessage(result.Error.Message, null);
            }
            else
            {
                // Setting DialogResult to true closes the window and makes ShowDialog in the
                // caller return true.
                DialogResult = true;
            }
        }

        private bool GetBuildLable(string jsonData)
        {
            try
            {
                // Posts the body as "batchGetLabelUrl"; a reply that Helper.IsAskSuccess accepts
                // is expected to carry the file address in "url".
                var jObj = JObject.Parse(Helper.GetPostData("batchGetLabelUrl", jsonData));
                if (Helper.IsAskSuccess(jObj))
                {
                    LogisticsClientHelper.OpenUri(jObj.Value<string>("url"));
                    return true;
                }
                throw new Exception(Helper.GetErrorMessage(jObj));
            }
            catch (Exception ex)
            {
                // Rethrows with only the message, because the callback displays just Message.
                throw new Exception(ex.Message);
            }
        }

        private string GetPrintJsoData()
        {
            // Produces a body such as
            // {"label_content_type":"4","label_type":"1","hawb":["P1","P2"]}.
            var data = new
            {
                label_content_type = this.label_content_type.SelectedValue.ToString(),
                label_type = this.label_type.SelectedValue.ToString(),
                hawb = this.Ids
            };
            return JsonConvert.SerializeObject(data);
        }
    }
}
