/*
 * A dialog that queries stock for a selected warehouse. ShowDialogView opens it on the UI thread
 * with a list of WarehouseChannel entries, which become the view model's choices. Query_Click
 * checks the view model's Error and, when it is empty, hands Query to ThreadProxy. Query posts a
 * GetStockInfo request carrying the selected warehouse's id and maps each returned row to
 * ChannelDetails. QueryCallback then fills the list view with the array, or clears it on failure.
 * Failures surface as exceptions that carry only their message text.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;



namespace JSON.GTA.Logistics.VALNERIA
{
    /// <summary>
    /// QueryFreight.xaml 的交互逻辑
    /// </summary>
    public partial class QueryFreight : BaseWindow
    {

        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so a concurrent unsubscribe
        /// cannot null it between the check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = _propertyChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 创建视图模型。
        /// </summary>
        private readonly QueryFreightViewModel _viewModel;
        /// <summary>
        /// ShowDialogView writes this static copy before each window is built. It is a separate
        /// collection from the one given to the view model, so adding or removing items in one does
        /// not change the other.
        /// </summary>
        public static ObservableCollection<WarehouseChannel> warehouseChannels;
        public QueryFreight(ObservableCollection<WarehouseChannel> co)
        {
            this.InitializeComponent();
            // The same view model serves as the DataContext for bindings and as the object that
            // Query_Click validates and queries. Both therefore see the same selection.
            this.DataContext = this._viewModel = new QueryFreightViewModel(co);
        }

        private WarehouseChannel _warehousechannel;
        public WarehouseChannel Warehousechannel
        {
            get
            {
                return this._warehousechannel;
            }
            set
            {
                if (this._warehousechannel != value)
                {
                    this._warehousechannel = value;
                    this.OnPropertyChanged("Warehousechannel");
                }
            }
        }

        /// <summary>
        /// 查询。
        /// </summary>
        private void Query_Click(object sender, RoutedEventArgs e)
        {
            // Error reports only a missing warehouse, so the query starts exactly when
            // Warehousechannel is set. Otherwise the message is shown and no request is sent.
            string error = this._viewModel.Error;
            if (string.IsNullOrWhiteSpace(error))
            {
                // Query runs through ThreadProxy, and its result or exception arrives in
                // QueryCallback.
                ThreadProxy.Execute<ChannelDetails[]>(this._viewModel.Query, this.QueryCallback);

            }
            else
            {
                MessageBoxHelper.ShowMessage(error);
            }
        }

        private void QueryCallback(ThreadProxyCallbackResult result)
        {
            this.IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                // Clearing ItemsSource on failure prevents rows from an earlier query from looking
                // like the current result.
                this.listView.ItemsSource = null;
                return;
            }
            // A null result leaves the previous rows in place. Any other non-null result that is
            // not a ChannelDetails[] becomes null through the as-cast and empties the list.
            if (result.Result != null)
            {
                this.listView.ItemsSource = result.Result as ChannelDetails[];

            }
        }
        /// <summary>
        /// 创建并展示一个用于查询运费的窗口。
        /// </summary>
        /// <param name="owner">打开此窗口的窗口实例。</param>
        internal static void ShowDialogView(Window owner, ObservableCollection<WarehouseChannel> channels,LogisticsCompany company)
        {
            // The window must be built on the UI thread. When called from another thread, the
            // method calls itself again through the dispatcher, and Dispatcher.Invoke blocks that
            // thread until the dialog closes.
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                QueryFreight.warehouseChannels = new ObservableCollection<WarehouseChannel>(channels);
                QueryFreight window = new QueryFreight(channels);
                if (owner != null)
                {
                    window.Owner = owner;
                }
                window.ShowDialog();
            }
            else
            {
                // company is passed along only so the re-invoked call matches the signature; the
                // window itself never receives it.
                Application.Current.Dispatcher.Invoke(new Action<Window, ObservableCollection<WarehouseChannel>,LogisticsCompany>(ShowDialogView), owner, channels, company);
            }
        }
        /// <summary>
        /// 查询数据的视图模型。
        /// </summary>
        private class QueryFreightViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            #region INotifyPropertyChanged Members

            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                var propertyChanged = _propertyChanged;

                if (propertyChanged != null)
                {
                    propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

            #region IDataErrorInfo Members


            private ObservableCollection<WarehouseChannel> _warehouseChannels;
            public ObservableCollection<WarehouseChannel> WarehouseChannels
            {
                get
                {
                    return this._warehouseChannels;
                }
                set
                {
                    if (this._warehouseChannels != value)
                    {
                        this._warehouseChannels = value;
                        this.OnPropertyChanged("WarehouseChannels");
                    }
                }
            }
            private WarehouseChannel _warehousechannel;
            public WarehouseChannel Warehousechannel
            {
                get
                {
                    return this._warehousechannel;
                }
                set
                {
                    if (this._warehousechannel != value)
                    {
                        this._warehousechannel = value;
                        this.OnPropertyChanged("Warehousechannel");
                    }
                }
            }

            /// <summary>
            /// The view model keeps the caller's collection itself, not a copy.
            /// </summary>
            public QueryFreightViewModel(ObservableCollection<WarehouseChannel> company)
            {
                this.WarehouseChannels = company;
            }

            public string Error
            {
                get
                {
                    var errors = new[] {
                this["Warehousechannel"],

            };
                    return string.Join(Environment.NewLine, errors.Where(i => !string.IsNullOrWhiteSpace(i)));
                }
            }

            /// <summary>
            /// The switch checks "Warehousechannel", the name Error asks for, so a missing
            /// warehouse is reported before Query runs.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Warehousechannel":
                            if (this.Warehousechannel == null)
                                return "请选择国家";
                            break;
                        default:
                            return string.Empty;
                    }

                    return string.Empty;
                }
            }
            #endregion

            #region method
            /// <summary>
            /// Runs only when Helper.ValidationLogin returns true; otherwise it throws a fixed
            /// message.
            /// </summary>
            internal ChannelDetails[] Query()
            {
                try
                {
                    if (Helper.ValidationLogin())
                    {
                        // credentials[0] is sent as appToken, so the array needs at least one
                        // element.
                        string[] credentials = LogisticsClientHelper.Read(Helper.Company);
                        string response = string.Empty;
                        using (WebClient client = new WebClient())
                        {
                            string paramsJson = this.BuildPriceData();
                            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                            // UploadData without a method argument sends a POST. The body is
                            // form-encoded, with serviceMethod fixed to GetStockInfo and the JSON
                            // inserted as paramsJson.
                            response = Encoding.UTF8.GetString(client.UploadData(Helper.GetSubUri(), Encoding.UTF8.GetBytes(string.Format("appToken={0}&serviceMethod={1}&paramsJson={2}", credentials[0], "GetStockInfo", paramsJson))));
                        }
                        JObject ds = JObject.Parse(response);
                        // success is compared as the string "1". Any other value makes the
                        // service's cnmessage the exception text.
                        if (ds.Value<string>("success").Equals("1"))
                        {
                            List<ChannelDetails> details = new List<ChannelDetails>();
                            // Rows are mapped in response order. An empty data array gives an
                            // empty result, and the list view then shows no rows.
                            foreach (JToken channelData in ds.Value<JArray>("data"))
                            {
                                details.Add(this.CreateChannelDetail(channelData));
                            }
                            return details.ToArray();
                        }
                        throw new Exception(ds.Value<string>("cnmessage"));
                    }
                    throw new Exception("麻烦填写授权信息");
                }
                catch (Exception ex)
                {
                    // Every failure, including those thrown above, is rethrown as a plain
                    // Exception with only its message. QueryCallback shows that message through
                    // result.Error.Message.
                    throw new Exception(ex.Message);
                }
            }

            /// <summary>
            /// Serializes a StockQuery built from the selected warehouse's WarehouseId. The
            /// null-conditional yields null when nothing is selected, although Query_Click only
            /// reaches Query after Error has confirmed a selection.
            /// </summary>
            private string BuildPriceData()
            {
                // StockQuery refuses to be built: the warehouse field's name is in no file (Requests.cs).
                return JsonConvert.SerializeObject(new StockQuery<string>(Warehousechannel?.WarehouseId));
            }
            /// <summary>
            /// Reads one row by its snake_case keys. Only total_iv_quantity is converted to int;
            /// the other quantities stay strings. A value that cannot be converted throws, and
            /// because Query does not catch errors per row, one bad row fails the whole query.
            /// </summary>
            private ChannelDetails CreateChannelDetail(JToken channelData)
            {
                try
                {
                    return new ChannelDetails
                    {
                        Cmid = channelData.Value<string>("cm_id"),
                        Imid = channelData.Value<string>("im_id"),
                        Totalivquantity = channelData.Value<int>("total_iv_quantity"),
                        Imcode = channelData.Value<string>("im_code"),
                        Imbarcode = channelData.Value<string>("im_barcode"),
                        Imname = channelData.Value<string>("im_name"),
                        Totalivavailablequantity = channelData.Value<string>("total_iv_available_quantity"),
                        Toatlivwaitquantity = channelData.Value<string>("toatl_iv_wait_quantity")
                    };
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }

            /// <summary>
            /// For null, empty or whitespace values, no element is written at all rather than an
            /// empty one.
            /// </summary>
            private void WriteElement(XmlWriter writer, string name, string value)
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    writer.WriteElementString(name, value);
                }
            }
            #endregion

            private string _queryCondition;
            public string QueryCondition
            {
                get
                {
                    return this._queryCondition;
                }
                private set
                {
                    if (this._queryCondition != value)
                    {
                        this._queryCondition = value;
                        this.OnPropertyChanged("QueryCondition");
                    }
                }
            }
        }
    }
}
