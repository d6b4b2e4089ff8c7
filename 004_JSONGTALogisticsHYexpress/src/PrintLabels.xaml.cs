/*
 * Lets the user request carrier labels for a set of order reference numbers and open the result.
 * The constructor fills two combo boxes with fixed key/text choices for content type and paper
 * type. Build_Click collects those choices and four check boxes into a GetLabelInfo request and
 * sends it as JSON through Helper.ExecMethod under the "getnewlabel" method. On success it opens
 * the returned label file location; otherwise it shows the returned message. SendAddressInfo is a
 * bindable sender address that raises change notifications and reports a validation error only for
 * an empty postcode.
 */
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.HY_express
{
    /// <summary>
    /// 打印标签窗体
    /// </summary>
    public partial class PrintLabels : BaseWindow
    {
        /// <summary>
        /// Reference numbers supplied by the caller; Build_Click turns each one into a separate
        /// ObtainOrderInfo entry.
        /// </summary>
        string[] Ids;
        public PrintLabels(string[] ids)
        {
            InitializeComponent();
            Ids = ids;
            //标签内容类型
            lable_content_type.ItemsSource = new Dictionary<string, string>
            {
                {"1","标签" },
                {"2","报关单" },
                {"3","配货单" },
                {"4","标签+报关单" },
                {"5","标签+配货单" },
                {"6","标签+报关单+配货单" }
            };
            // Preselecting the first entry means SelectedValue is already set when Build_Click
            // calls ToString on it; with nothing selected that call would have no value to work
            // on.
            lable_content_type.SelectedIndex = 0;
            //标签纸张类型
            lable_paper_type.ItemsSource = new Dictionary<string, string>
            {
                {"1","标签纸" },
                {"2","A4纸张" }
            };
            lable_paper_type.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds and sends the label request synchronously on the UI thread, so the window does
        /// not respond until the service replies.
        /// </summary>
        private void Build_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The first two elements of this array are passed as the first two arguments of every
            // ExecMethod call.
            string[] cusPas = Helper.GetCusPas();

            List<ObtainOrderInfo> listorder = new List<ObtainOrderInfo>();
            // Ids keep their order, one listorder entry per id. An empty array still produces a
            // request, with an empty list.
            foreach (var id in Ids)
            {
                listorder.Add(new ObtainOrderInfo { reference_no = id });
            }
            // The file type is always "2". IsChecked is a nullable bool, so only a checked box
            // gives "Y"; an unchecked box or one left in the indeterminate state gives "N".
            var model = new GetLabelInfo
            {
                configInfo = new ConfigInfo
                {
                    lable_content_type = lable_content_type.SelectedValue.ToString(),
                    lable_file_type = "2",
                    lable_paper_type = lable_paper_type.SelectedValue.ToString(),
                    additional_info = new ConfigAdditionalInfoItem
                    {
                        lable_print_buyerid = lable_print_buyerid.IsChecked == true ? "Y" : "N",
                        lable_print_datetime = lable_print_datetime.IsChecked == true ? "Y" : "N",
                        customsdeclaration_print_actualweight = customsdeclaration_print_actualweight.IsChecked == true ? "Y" : "N",
                        lable_print_invoiceinfo = lable_print_invoiceinfo.IsChecked == true ? "Y" : "N",
                    }
                },
                listorder = listorder
            };
            string jsonIn = Helper.ObjectToJson(model);

            var res = JObject.Parse(Helper.ExecMethod(cusPas[0], cusPas[1], "getnewlabel", jsonIn));
            // A request counts as successful only when the "success" field reads exactly "1". Any
            // other value takes the message branch.
            if (string.Compare(res["success"].Value<string>(), "1") == 0)
            {
                // Only the first element of "data" is opened, even when several ids were
                // requested. The window closes only after a successful request, so a failure
                // leaves it open for another try.
                ProcessHelper.OpenUri(res["data"][0]["lable_file"].Value<string>());
                this.Close();
            }
            else
            {
                // The service's "cnmessage" text is shown as returned, and the user's selections
                // stay in place.
                MessageBoxHelper.ShowMessage(res["cnmessage"].Value<string>());
            }
        }
    }

    /// <summary>
    /// Sender address used for form binding. Each setter raises PropertyChanged, and IDataErrorInfo
    /// lets the bound view flag a missing postcode.
    /// </summary>
    public class SendAddressInfo : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {

        /// <summary>
        /// Keeps the subscriber delegates out of binary serialization of the address.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Explicit accessors store subscribers in the non-serialized field instead of a
        /// compiler-generated one.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = System.Delegate.Combine(_propertyChanged, value) as System.ComponentModel.PropertyChangedEventHandler; }
            remove { _propertyChanged = System.Delegate.Remove(_propertyChanged, value) as System.ComponentModel.PropertyChangedEventHandler; }
        }
        /// <summary>
        /// Does nothing when nobody has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        string _sendpostCode;
        string _sendCompany;
        string _sendContact;
        string _sendTel;
        string _sendMobile;
        string _sendAddress;
        string _sendCounty;
        string _sendCountry;
        string _sendCity;
        string _sendProvince;


        /// <summary>
        /// The setter raises PropertyChanged only when the new string differs, so assigning the
        /// current value causes no notification. The other properties follow the same pattern.
        /// </summary>
        public string SendPostCode
        {
            get { return _sendpostCode; }
            set
            {
                if (_sendpostCode != value)
                {
                    _sendpostCode = value;
                    OnPropertyChanged("SendPostCode");
                }
            }
        }

        public string SendCompany
        {
            get { return _sendCompany; }
            set { if (_sendCompany != value) { _sendCompany = value; OnPropertyChanged("SendCompany"); } }
        }

        public string SendContact
        {
            get { return _sendContact; }
            set { if (_sendContact != value) { _sendContact = value; OnPropertyChanged("SendContact"); } }
        }

        public string SendTel
        {
            get { return _sendTel; }
            set { if (_sendTel != value) { _sendTel = value; OnPropertyChanged("SendTel"); } }
        }

        public string SendMobile
        {
            get { return _sendMobile; }
            set { if (_sendMobile != value) { _sendMobile = value; OnPropertyChanged("SendMobile"); } }
        }

        public string SendAddress
        {
            get { return _sendAddress; }
            set { if (_sendAddress != value) { _sendAddress = value; OnPropertyChanged("SendAddress"); } }
        }

        public string SendCounty
        {
            get { return _sendCounty; }
            set { if (_sendCounty != value) { _sendCounty = value; OnPropertyChanged("SendCounty"); } }
        }
        public string SendCountry
        {
            get { return _sendCountry; }
            set { if (_sendCountry != value) { _sendCountry = value; OnPropertyChanged("SendCountry"); } }
        }
        public string SendCity
        {
            get { return _sendCity; }
            set { if (_sendCity != value) { _sendCity = value; OnPropertyChanged("SendCity"); } }
        }
        public string SendProvince
        {
            get { return _sendProvince; }
            set { if (_sendProvince != value) { _sendProvince = value; OnPropertyChanged("SendProvince"); } }
        }

        /// <summary>
        /// Joins the results of the per-column checks and drops blank ones. Only SendPostCode is
        /// checked, so this is either empty or that one message.
        /// </summary>
        public string Error
        {
            get
            {
                var errors = new[] {
                   this["SendPostCode"],
                };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        // 获取错误信息 
        public string this[string columnName]
        {
            get
            {
                // A null, empty or whitespace-only postcode yields the resource message. Every
                // other column, and any valid postcode, yields an empty string, which means no
                // error.
                if (columnName == "SendPostCode" && string.IsNullOrWhiteSpace(SendPostCode))
                {
                    return Properties.Resources.SendPostCodeNotNull;
                }
                return string.Empty;
            }
        }

    }
}
