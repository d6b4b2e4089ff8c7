/*
 * Lets the user pick a label format for a set of order ids and then opens the matching print
 * address. When the window loads, GetPrintType fetches the format list on a worker thread. Its
 * callback either fills the labelSize list or shows the error and closes the window. Build_Click
 * then builds one of three addresses from the chosen format and the comma-joined ids and passes it
 * to ProcessHelper.OpenUri.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Windows;
using System.Windows.Controls;


namespace JSON.GTA.Logistics.HualeiSystem
{
    /// <summary>
    /// PrintLables.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : ControlLibrary.BaseWindow
    {
        private string[] orderIds;
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            // The picking-list option is only offered for the HqHk company.
            if (Helper.Company != LogisticsCompany.HqHk)
            {
                PickingOrders.Visibility = Visibility.Collapsed;
            }
            // The ids are kept for Build_Click, which joins them with commas: {"A1","B2"} becomes
            // "A1,B2".
            this.orderIds = ids;
            this.Loaded += PrintLabels_Loaded;
        }

        private void PrintLabels_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在获取打印标签……";
            Utilities.ThreadProxy.Execute(GetPrintType,GetPrintTypeCallback);
        }

        private void GetPrintTypeCallback(Utilities.ThreadProxyCallbackResult result)
        {
            this.IsShowProgressBar = false;
            if(result.HasError)
            {
                ControlLibrary.MessageBoxHelper.ShowDialogMessage(result.Error.Message, null);
                this.Close();
                return;
            }
            labelSize.ItemsSource = result.Result as List<PrintType>;
        }

        private List<PrintType> GetPrintType()
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    var url = Helper.PrintTypes;
                    // The list comes from a POST with an empty body. The reply must be a JSON
                    // array of objects with format_id, format_name, format_path and print_type.
                    var result = wc.UploadString(url, "");
                    JArray jarr = JArray.Parse(result);
                    List<PrintType> existList = new List<PrintType>();
                    foreach (var entry in jarr)
                    {
                        JObject printType = (JObject)entry;
                        int formatId = 0;
                        // A blank format_id becomes 0 instead of going through the int conversion.
                        if (!string.IsNullOrWhiteSpace(printType["format_id"].Value<string>()))
                        {
                            formatId = printType["format_id"].Value<int>();
                        }
                        existList.Add(new PrintType()
                        {
                            FormatId = formatId,
                            FormatName = printType["format_name"].Value<string>(),
                            FormatPath = printType["format_path"].Value<string>(),
                            PrintTypes = printType["print_type"].Value<string>(),
                        });
                    }
                    return existList;
                }
            }
            catch(Exception e)
            {
                // Any failure, whether network or parsing, is rethrown with the company's display
                // name and the original message; the callback shows it and then closes the window.
                throw new Exception(string.Format("服务器链接失败，请稍后再试或联系{0}\t{1}", DisplayHelper.GetDisplayName(Helper.Company),e.Message));
            }
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            // A format must be chosen before anything is built.
            if(labelSize.SelectedItem == null)
            {
                ControlLibrary.MessageBoxHelper.ShowMessage("请选择当前标签格式");
                return;
            }
            var printType = (PrintType)labelSize.SelectedItem;
            // The picking list uses the fixed report lblZENMEREL.frx with the print type instead of the
            // chosen format path.
            if(PickingOrders.IsChecked == true)
            {
                ControlLibrary.ProcessHelper.OpenUri(string.Format(Helper.printUrl,"lblZENMEREL.frx",printType.PrintTypes,string.Join(",", orderIds)));
            }
            else
            {
                if(Helper.Company == LogisticsCompany.WLQYGBX)
                {
                    // For WLQYGBX, the address is assembled here on port 8089 of the print server
                    // from the format path, print type and ids, rather than by
                    // Helper.GetPrintLableUrl.
                    ControlLibrary.ProcessHelper.OpenUri(string.Format(Helper.PrintServerUri + ":8089/order/FastRpt/PDF_NEW.aspx?Format={0}&PrintType={1}&order_id={2}", printType.FormatPath,printType.PrintTypes, string.Join(",", orderIds)));
                }
                else
                {
                    ControlLibrary.ProcessHelper.OpenUri(Helper.GetPrintLableUrl(printType.FormatPath, printType.PrintTypes, orderIds));
                }
            }
            
            // The window closes once the address has been opened.
            this.Close();
        }
    }
}
