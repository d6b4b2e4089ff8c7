/*
 * Lets the user pick label content and paper size for a set of package codes, then posts one
 * batchGetLabel request and opens every returned url. The request runs through ThreadProxy while a
 * progress indicator shows. On success the window closes with DialogResult true, which
 * GetPrintLabels reports to its caller; on failure it shows the message and stays open.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;


using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using JSON.GTA.BLL;

namespace JSON.GTA.Logistics.ImlYc
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Codes given by the caller, sent unchanged as codes in every request from this window.
        /// </summary>
        private string[] Ids;

        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            Ids = ids;
            
            this.label_content_type.ItemsSource = new Dictionary<string, string>
			{                                        
				{ "1", "标签" },
				{ "2", "报关单" },
				{ "3", "配货单" },
                { "4", "标签+报关单" },
                { "5", "标签+配货单" },
				{ "6", "标签+报关单+配货单" },
			};
            // Index 3 is the fourth entry, key "4"; below, label_type index 0 selects key "1".
            this.label_content_type.SelectedIndex = 3;

            this.label_type.ItemsSource = new Dictionary<string, string>
			{
			    { "1", "10 * 10 标签" },
				{ "2", "A4纸张" },
			    { "3", "10 * 15 标签" },			                                           
			};
            this.label_type.SelectedIndex = 0;

            // Compares the company's ToString text. For this company the content choice is only
            // hidden, and its default selection is still sent.
            if(Helper.Company.ToString() == "WSWL")
            {
                label_content_text.Visibility = Visibility.Collapsed;
                label_content_type.Visibility = Visibility.Collapsed;
            }
        }
        #region Events

		private void Build_Click(object sender, RoutedEventArgs e)
		{
			this.IsShowProgressBar = true;
            this.ProgressMessage = "正在生成打印标签……";

			// The JSON is built here, before ThreadProxy runs, so GetBuildLable itself never reads
			// the combo boxes.
			ThreadProxy.Execute(GetBuildLable, GetPrintJsoData(),  GetBuildLableCallback);

		}

		private void GetBuildLableCallback(ThreadProxyCallbackResult result)
		{
			this.IsShowProgressBar = false;
			// On error the message is shown and DialogResult stays unset, so the user can change
			// the options and build again.
			if (result.HasError)
			{
				MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                return;
			}

			this.DialogResult = true;
		}

        private bool GetBuildLable(string jsonData)
        {
            try
            {
                JObject json = JObject.Parse(Helper.GetPostData("batchGetLabel", jsonData));
                if (Helper.IsAskSuccess(json))
                {
                    foreach (JObject error in json["result"].Value<JArray>())
                    {
                        // One open call per result entry, so a single build can open several
                        // documents.
                        LogisticsClientHelper.OpenUri(error["url"].Value<string>());
                    }
                    return true;
                }
                else
                {
                    throw new Exception(Helper.GetErrorMessage(json));
                }
            }
            catch (Exception err)
            {
                // Failures are rethrown with only their message; that message is what the callback
                // shows from result.Error.
                throw new Exception(err.Message);
            }
        }

        private string GetPrintJsoData()
        {
            // Sends the combo boxes' SelectedValue as strings alongside the stored codes.
            var data = new
            {
                content_type = label_content_type.SelectedValue.ToString(),
                label_type = label_type.SelectedValue.ToString(),
                codes = Ids,
            };

            return JsonConvert.SerializeObject(data);
        }
		#endregion
    }
}
