/*
 * Shows a modal window that lists logistics orders, lets the user bulk-edit their declared
 * products and shipping options, and submits them to the ESB shipping service. The static
 * ShowDialog builds the window, and the window's nested ViewModel wraps each incoming
 * LogisticsOrder2 in an ESBOrder and becomes the DataContext. When the window loads, the view
 * model fetches the channel list through ThreadProxy and then maps each order's old shipping way
 * onto one of those channels. Submission also goes through ThreadProxy. Each order is serialized
 * to JSON and posted with WebClient, and the reply fills either the order's NewLogistics and
 * IsSubmitted or its ErrorMessage. Most click handlers loop over every product of every order and
 * apply one value or one arithmetic step to it.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.ESB.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Text;
using System.IO;

namespace JSON.GTA.Logistics.ESB
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.Utilities;
    using ShopType = API.Contract.ShopType;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        #region 局部类

        /// <summary>
        /// Holds the order rows, the option lists for the row editors, and the waiting-overlay
        /// state. It raises PropertyChanged itself so the window's bindings follow changes made
        /// both by the handlers and by the submit path.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {
            #region Fields

            /// <summary>
            /// The incoming orders as given to the constructor. Only the constructor reads them, to
            /// build OrderList.
            /// </summary>
            private ReadOnlyCollection<LogisticsOrder2> _datas;
            private ShopType _shopType;
            private MainWindow _owner;
            private ReadOnlyCollection<ESBPostType> _postTypeList;
            /// <summary>
            /// Goods-type and battery choices are fixed lists built in GetGoodsTypes. The
            /// constructor indexes into them for each order's defaults.
            /// </summary>
            private ObservableCollection<ESBPostType> _goodsTypes;
            private ObservableCollection<ESBPostType> _batterys;

            /// <summary>
            /// The handler field is marked NonSerialized and backs the explicit event accessors
            /// below, so subscribers are not part of any serialized state.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            private bool _isWaiting;
            private string _waitMessage;

            #endregion Fields

            #region Ctor

            public ViewModel(MainWindow owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
            {
                _owner = owner;
                _datas = datas;
                _shopType = type;
                // This must run before the loop below, because the loop reads GoodsTypes[3] and
                // Batterys[1]. Without it both lists are null and indexing them throws.
                GetGoodsTypes();
                var OrderItems = new ESBOrder[_datas.Count];
                for (int i = 0; i < OrderItems.Length; i++)
                {                 
                    // Every order starts with the fourth goods type (value "4") and the second
                    // battery option (value "WithBattery"). These defaults only hold while both
                    // lists keep that order and length.
                    OrderItems[i] = new ESBOrder(_datas[i]) { GoodsType = GoodsTypes[3], Battery = Batterys[1] };
                }
                OrderList = new ObservableCollection<ESBOrder>(OrderItems);
                // The channel fetch waits until the window has loaded, so the waiting overlay is
                // bound and visible when IsWaiting turns true.
                _owner.Loaded += _owner_Loaded;
            }

            #endregion Ctor
            /// <summary>
            /// Runs through ThreadProxy from _owner_Loaded and returns the channel list. Each
            /// ESBPostType pairs a display name with the code that CreateData sends as PostType.
            /// </summary>
            private List<ESBPostType> GetCurrency()
            {
                try
                {
                    // When the account check fails, a marker message is thrown.
                    // GetLogisticsWayCallback looks for that exact text to show the empty-account
                    // prompt instead of a raw error.
                    if (!Common.Current.GetAccount())
                    {
                        throw new Exception("201803220000");
                    }
                    return new List<ESBPostType>() {
                        new ESBPostType("E速宝小包","ESB"),
                        new ESBPostType("E速宝专递","ESBR"),
                        new ESBPostType("特惠渠道","DELHIVERY"),
                        new ESBPostType("paytm印度专线","PAYTM_IN")
                    };
                }
                catch (Exception exp)
                {
                    // Only the message is carried over into a new Exception. The callback reads
                    // only Error.Message, so the marker text still reaches it.
                    throw new Exception(exp.Message);
                }
            }

            private void _owner_Loaded(object sender, RoutedEventArgs e)
            {
                IsWaiting = true;
                WaitMessage = "正在获取物流渠道信息……";
                // GetCurrency produces the result and GetLogisticsWayCallback receives it, with no
                // tag. The overlay stays up until the callback clears it.
                ThreadProxy.Execute<List<ESBPostType>>(GetCurrency, GetLogisticsWayCallback, null);
            }

            private void GetLogisticsWayCallback(ThreadProxyCallbackResult result)
            {
                // The overlay is cleared before the error branches, so it closes whether the fetch
                // failed or succeeded.
                IsWaiting = false;
                if (result.HasError)
                {
                    // Matches the marker text thrown in GetCurrency. Any other error is shown as
                    // its own message, and the channel list stays unset.
                    if (result.Error.Message.Contains("201803220000"))
                    {
                        MessageBoxHelper.ShowMessage("账号不能为空,请重新填写账号！");
                        return;
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    return;
                }
              
                   // Mapping runs only after PostTypeList is set, because MappingShippingWay needs
                   // the channel names as its targets.
                   PostTypeList = new ReadOnlyCollection<ESBPostType>(result.Result as List<ESBPostType>);
                    MappingShippingWay();
            }

            public ReadOnlyCollection<ESBPostType> PostTypeList
            {
                get { return _postTypeList; }
                set
                {
                    if (_postTypeList != value)
                    {
                        _postTypeList = value;
                        OnPropertyChanged("PostTypeList");
                    }
                }
            }

            public ObservableCollection<ESBPostType> GoodsTypes
            {
                get { return _goodsTypes; }
                set
                {
                    if (_goodsTypes != value)
                    {
                        _goodsTypes = value;
                        OnPropertyChanged("GoodsTypes");
                    }
                }
            }

            public ObservableCollection<ESBPostType> Batterys
            {
                get { return _batterys; }
                set
                {
                    if (_batterys != value)
                    {
                        _batterys = value;
                        OnPropertyChanged("Batterys");
                    }
                }
            }

            private void GetGoodsTypes()
            {
                var goodsTypes = new List<ESBPostType>()
                {
                    new ESBPostType("礼物", "1"),
                    new ESBPostType("商业样本", "2"),
                    new ESBPostType("文件", "3"),
                    new ESBPostType("其他", "4")
                };

                var battery = new List<ESBPostType>()
                {
                    new ESBPostType("不带电", "NOBattery"),
                    new ESBPostType("带电", "WithBattery")
                };

                GoodsTypes = new ObservableCollection<ESBPostType>(goodsTypes);
                Batterys = new ObservableCollection<ESBPostType>(battery);
            }

            /// <summary>
            /// Builds one lookup from each distinct old shipping way to a channel name, then gives
            /// every order whose old way has an entry the channel with that Name. Orders with no
            /// entry keep their current PostType. The window's mapping button and RessetAll call it
            /// again.
            /// </summary>
            public void MappingShippingWay()
            {
                // Duplicates are removed first, so three orders all using the same old way give
                // one entry in source.
                var source = OrderList.Select(o => o.Source.OldLogistics.ShippingWay).Distinct().ToArray();
                // Stays null while the channels have not been loaded, and that null is passed on
                // to Mapping.
                var target = PostTypeList?.Select(o => o.Name).ToArray();

                var mapping = new LogisticsHelper().Mapping(_shopType, LogisticsCompany.ESB, source, target, true);
                if (mapping != null)
                {
                    foreach (var order in OrderList)
                    {
                        if (mapping.TryGetValue(order.Source.OldLogistics.ShippingWay, out string shipping))
                        {
                            // The mapped name is matched against Name, not Value. If no channel
                            // has that name, the order's PostType becomes null.
                            order.PostType = PostTypeList.FirstOrDefault(o => o.Name == shipping);
                        }
                    }
                  
                }
            }

            #region INotifyPropertyChanged

            /// <summary>
            /// Explicit accessors store subscribers in the NonSerialized field above.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion INotifyPropertyChanged

            #region Properties

            /// <summary>
            /// The setter is private, so only the view model turns the overlay on and off: in the
            /// channel fetch and around submitSelect.
            /// </summary>
            public bool IsWaiting
            {
                get { return _isWaiting; }
                private set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged(nameof(IsWaiting));
                    }
                }
            }

            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged(nameof(WaitMessage));
                    }
                }
            }

            public ObservableCollection<ESBOrder> OrderList { get; private set; }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Resets every row and then maps again, because item.Reset may clear the channel
            /// chosen earlier by MappingShippingWay.
            /// </summary>
            internal void RessetAll()
            {
                foreach (var item in OrderList)
                {
                    Reset(item);
                }
                MappingShippingWay();
            }

            internal void Reset(ESBOrder item)
            {
                item.Reset();
            }

            /// <summary>
            /// Drops rows already submitted. When every row is submitted, the user is asked whether
            /// to close instead. An empty OrderList also counts as all submitted, because a count
            /// of 0 matches 0 submitted rows.
            /// </summary>
            internal void RemoveSubmited()
            {
                var items = OrderList.Where(o => o.IsSubmitted).ToArray();
                if (OrderList.Count == items.Length)
                {
                    if (MessageBoxHelper.ConfirmYesNo(Lang.AllSubmittedIsCloseWindow))
                    {
                        // Setting DialogResult to true closes the modal window, and that is the
                        // only way the static ShowDialog returns true.
                        _owner.DialogResult = true;
                    }
                    else
                    {
                        // The user chose to stay, so the list is emptied rather than closing the
                        // window.
                        OrderList.Clear();
                    }
                    return;
                }

                foreach (var item in items)
                {
                    Remove(item);
                }
            }

            internal void Remove(ESBOrder item)
            {
                OrderList.Remove(item);
            }

            /// <summary>
            /// Only rows not yet submitted are sent. If none are left, SubmitSelect gets an empty
            /// array and shows the nothing-to-submit message.
            /// </summary>
            internal void SubmitAll()
            {
                SubmitSelect(OrderList.Where(o => !o.IsSubmitted).ToArray());
            }

            internal void Submit(ESBOrder item)
            {
                SubmitSelect(item);
            }

            /// <summary>
            /// Runs submitSelect through ThreadProxy and hands the result to SubmitedCallback. An
            /// empty or null array only shows a message.
            /// </summary>
            internal void SubmitSelect(params ESBOrder[] orderList)
            {
                if (orderList != null && orderList.Length > 0)
                {
                    // The same array is passed as the tag, so that after a fresh login the
                    // callback can resend exactly these orders.
                    ThreadProxy.Execute<ESBOrder[], bool>(submitSelect, orderList, SubmitedCallback, orderList);
                }
                else
                {
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(JSON.GTA.Lang.NotCanSubmitOrder);
                }
            }

            /// <summary>
            /// Handles the end of a submit run. A licensing failure offers a login and then retries
            /// the same orders. Any other error is shown as its message. After a run that submitted
            /// at least one order, the user may remove the submitted rows.
            /// </summary>
            private void SubmitedCallback(ThreadProxyCallbackResult result)
            {
                if (result.HasError)
                {
                    if (result.Error is UnlicensedException)
                    {
                        if (MessageBoxHelper.ConfirmYesNo("用户Id或密码有误，是否请重新输入？"))
                        {
                            if (Login.ShowDialog(_owner))
                            {
                                // Retrying reuses the tag array set in SubmitSelect, so orders
                                // that were already submitted in that batch are sent again too.
                                SubmitSelect(result.Tag as ESBOrder[]);
                            }
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    return;
                }

                // Result is true when at least one order in the batch was accepted. Per-order
                // failures do not stop the run, so a batch can end partly submitted.
                if ((bool)result.Result && MessageBoxHelper.ConfirmYesNo(JSON.GTA.Lang.IsRemoveSubmitted))
                {
                    RemoveSubmited();
                }
            }

            /// <summary>
            /// Submits the orders one by one and records each outcome on its own row. It returns
            /// whether any order succeeded, and the finally block always clears the overlay, even
            /// when a call throws.
            /// </summary>
            private bool submitSelect(ESBOrder[] items)
            {
                IsWaiting = true;
                bool hasSubmited = false;
                try
                {
                    for (int i = 0; i < items.Length; i++)
                    {
                        // The progress value is the loop index divided by the whole OrderList
                        // count. For example, the third item (i = 2) of a 10-row list gives 0.2.
                        WaitMessage = string.Format(JSON.GTA.Formats.SubmittingOrder, i * 1.0 / OrderList.Count);
                        if (submitSingle(items[i]))
                        {
                            hasSubmited = true;
                        }
                    }
                }
                finally
                {
                    WaitMessage = string.Empty;
                    IsWaiting = false;
                }
                return hasSubmited;
            }

            /// <summary>
            /// Sends one order and returns true only when the service replies with ret "0". Every
            /// failure path writes ErrorMessage and returns false: local validation, a missing
            /// sender address, a service error, or any exception.
            /// </summary>
            private bool submitSingle(ESBOrder item)
            {
                // Local validation comes first. When the row reports an error, nothing is sent and
                // that text becomes the visible error.
                var error = item.Error;
                if (!string.IsNullOrWhiteSpace(error))
                {
                    item.ErrorMessage = error;
                    return false;
                }
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        item.ErrorMessage = string.Empty;
                        client.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";
                        // The sender address is read from a saved file. Without the file, no
                        // request is made and the user is asked to fill in the sender address.
                        if (File.Exists(Common.SaveUrl))
                        {
                            var send = Common.ReadAddess();
                            var data = CreateData(item, send);
                            // The posted body is the UTF-8 JSON from CreateData, sent to the
                            // submit address built from Common.GetSubmitUri with "rto-do" filled
                            // in. A failed HTTP call throws and ends in the catch below.
                            var httpResult = client.UploadData(string.Format(Common.GetSubmitUri(), "rto-do"), "POST", Encoding.UTF8.GetBytes(data));
                            JObject create = JObject.Parse(Encoding.UTF8.GetString(httpResult));
                            // The service reports success as the string "0" in "ret". Any other
                            // value, or a missing one, is treated as failure.
                            if (create.Value<string>("ret") =="0")
                            {
                              var referHawbcode=  create.Value<string>("refer_hawbcode");
                              var Data = create.Value<string>("data");
                              double totalAmount = 0.0;
                              // Nullable, so one product with a null Weight makes the running sum
                              // null from then on, and NewLogistics gets a null weight.
                              double? totalWeight = 0.0;
                              foreach (var produce in item.ProductList)
                              {
                                  // The amount is the sum of price times quantity. For example,
                                  // prices 2.5 × 4 and 1.0 × 3 give 13.0.
                                  totalAmount += produce.UnitPrice * produce.Num;
                                  totalWeight += produce.Weight * produce.Num;
                              }

                                // The "data" field of the reply is stored in the new logistics
                                // result, together with the chosen channel's Name and the totals
                                // computed above.
                                item.Source.NewLogistics = new LogisticsResult2(string.Empty, item.PostType.Name, totalAmount, totalWeight, Data, null, null, null);
                                item.ErrorMessage = string.Empty;
                                item.IsSubmitted = true;
                                return true;
                            }
                            else
                            {
                              // Takes the "msg" text. When it is blank, the items of "err_arr" are
                              // joined with commas instead.
                              var errorMessage= create.Value<string>("msg");
                                if (string.IsNullOrWhiteSpace(errorMessage))
                                {
                                    errorMessage = String.Join("," ,create.Value<JArray>("err_arr"));
                                }
                                item.ErrorMessage = errorMessage;
                                return false;
                            }
                        }                          
                        else
                            {
                                item.ErrorMessage = "寄件地址不能为空,请右下角填写寄件地址!";
                                return false;
                            }
                                               
                    }
                }
                catch (Exception exp)
                {
                    item.ErrorMessage = exp.Message;
                    return false;
                }
            }

            /// <summary>
            /// Builds the JSON request body for one order: the order parameters, the sender
            /// address, the receiver, and one invoice entry per product. The JSON property names
            /// come from the anonymous member names exactly as written.
            /// </summary>
            private string CreateData(ESBOrder order, SendAddressInfo send)
            {
                double totalWeight = 0.0;
                // Null products are skipped. A product whose Weight is null makes the double cast
                // throw, and submitSingle's catch turns that into the row's error. Example: 0.2 kg
                // × 3 plus 0.5 kg × 1 gives 1.1.
                order.ProductList?.ToList().ForEach(x => { if (x != null) { totalWeight += (double)(x.Weight * x.Num); } });
                 
                // PostType, battery and GoodsType send the Value codes of the selected options,
                // not their display names. A null selection throws, which also ends in the row's
                // error.
                var param = new { CustomerOrderNo = order.CustomerOrderNo, PostType = order.PostType.Value, Country = order.Country,
                    battery= order.Battery.Value,GoodsType =order.GoodsType.Value, TotalWeight = totalWeight};
                var sendWhere = new { SendCompany = send.SendCompany, SendContact = send.SendContact, SendCountry = send.SendCountry, SendProvince = send.SendProvince, 
                    SendCity = send.SendCity, SendAddress = send.SendAddress, SendTel = send.SendTel, SendPostCode = send.SendPostCode};
                // The order's single State is sent as both the billing and the shipping province.
                var recevier = new
                {
                    ReceiverName = order.ReceiverName,
                    BillToProvinceState = order.State,
                    ShipToProvinceState = order.State,
                    Email = order.Email,
                    Address1 = order.Address1,
                    Address2 = order.Address2,
                    Phone = order.Phone,
                    Zip = order.Zip,
                    Mobile = order.Mobile
                };                
                // invoice is an ArrayList because its entries are anonymous objects. The anonymous
                // wrapper's property is read-only, but the list it holds can still be filled
                // below.
                var create = new
                {
                    AccountId = Common.Current.AccountId,
                    Version = "1",
                    Action = "create",
                    Tockon = Common.Current.GetBase64Token(),
                    Param = param,
                    SendWhere = sendWhere,
                    Receiver = recevier,
                    invoice = new ArrayList()
                };
                if (order.ProductList != null)
                {
                    foreach (var Product in order.ProductList)
                    {

                        var productList = new
                        {
                            quantity = Product.Num,
                            itemnameen = Product.PkgEnName,
                            itemname = Product.PkgCnName,
                            netweight = Product.Weight,
                            unitvalue = Product.UnitPrice,
                            itemID = Product.ItemCode,
                            materialname = string.Empty,
                            furl = Product.ProductUrl,
                            fx = string.Empty
                        };
                        create.invoice.Add(productList);
                    }
                }
                  
                // Json.NET serializes the anonymous objects as nested JSON objects and the
                // ArrayList as a JSON array.
                return JsonConvert.SerializeObject(create);
            }
            #endregion Methods
        }

        #endregion 局部类

        /// <summary>
        /// The same instance is the DataContext. It is kept here so the click handlers can call it
        /// directly.
        /// </summary>
        private readonly ViewModel _viewModel;

        #region Ctor

        private MainWindow(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            this.DataContext = _viewModel = new ViewModel(this, datas, type);
        }

        #endregion Ctor

        #region Methods

        /// <summary>
        /// Opens the order window modally and returns true only when it was closed with
        /// DialogResult true. When called from another thread, it calls itself again through the
        /// dispatcher so the window is built on the UI thread.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return Application.Current.IsUIThread() ? new MainWindow(datas, type).ShowDialog() == true : (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        #endregion Methods

        #region Event handling

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            Login.ShowDialog(this);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.MappingShippingWay();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                _viewModel.RessetAll();
            }
        }

        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                _viewModel.RemoveSubmited();
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                _viewModel.SubmitAll();
            }
        }

        /// <summary>
        /// Closing with false makes ShowDialog return false to the caller.
        /// </summary>
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {            
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // The row's ESBOrder is taken from the button's Tag, which the row template is
                // expected to set.
                _viewModel.Submit((sender as Button).Tag as ESBOrder);
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                _viewModel.Reset((sender as Button).Tag as ESBOrder);
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                _viewModel.Remove((sender as Button).Tag as ESBOrder);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Opens the login dialog when the account check fails. The channel fetch started from
            // the view model's own Loaded handler runs separately.
            if (!Common.Current.CheckAccount())
            {
                Login.ShowDialog(this);
            }
        }

        /// <summary>
        /// The menu item's Tag picks the mode. "Replace" sets every product's Chinese declared name
        /// to one typed value, and any other tag opens a find-and-replace dialog applied to every
        /// name.
        /// </summary>
        private void DeclareNameSetAsCN_Click(object sender, RoutedEventArgs e)
        {
            var oper = ((MenuItem)e.OriginalSource).Tag.ToString();
            if (oper == "Replace")
            {
                string name = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareCnNameSetAsTitle, ref name))
                {
                    foreach (var item in _viewModel.OrderList)
                    {
                        foreach (var pkg in item.ProductList)
                        {
                            pkg.PkgCnName = name;
                        }
                    }
                }
            }
            else
            {
                FindAndReplace fr = new FindAndReplace();
                fr.Owner = this;
                bool? confirm = fr.ShowDialog();
                if (confirm == true)
                {
                    foreach (var item in _viewModel.OrderList)
                    {
                        foreach (var pkg in item.ProductList)
                        {
                            // Each name is passed through the dialog's Executed, which returns the
                            // text to store.
                            pkg.PkgCnName = fr.Executed(pkg.PkgCnName);
                        }
                    }
                }
                fr = null;
            }
        }

        /// <summary>
        /// Same two modes as the Chinese-name handler, applied to the English declared name.
        /// </summary>
        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            var oper = ((MenuItem)e.OriginalSource).Tag.ToString();
            if (oper == "Replace")
            {
                string name = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref name))
                {
                    foreach (var item in _viewModel.OrderList)
                    {
                        foreach (var pkg in item.ProductList)
                        {
                            pkg.PkgEnName = name;
                        }
                    }
                }
            }
            else
            {
                FindAndReplace fr = new FindAndReplace();
                fr.Owner = this;
                bool? confirm = fr.ShowDialog();
                if (confirm == true)
                {
                    foreach (var item in _viewModel.OrderList)
                    {
                        foreach (var pkg in item.ProductList)
                        {
                            pkg.PkgEnName = fr.Executed(pkg.PkgEnName);
                        }
                    }
                }
                fr = null;
            }
        }

        /// <summary>
        /// Applies the arithmetic named by the menu Tag to every product's quantity, using the
        /// integer Calc overload.
        /// </summary>
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var oper = (e.OriginalSource as MenuItem).Tag as string;
            int value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(oper)), ref value))
            {
                foreach (var item in _viewModel.OrderList)
                {
                    foreach (var pkg in item.ProductList)
                    {
                        var newValue = Calc(pkg.Num, value, oper);
                        // Quantities are kept at 1 or more. For example, 3 Subtract 5 gives -2,
                        // and the stored value is 1.
                        pkg.Num = newValue < 1 ? 1 : newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the arithmetic named by the menu Tag to every product's weight, rounding to two
        /// decimals.
        /// </summary>
        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            var oper = (e.OriginalSource as MenuItem).Tag as string;
            double value = 0.0;
            if (InputDialog.ShowInputDialog(string.Format("统一设置重量为：", Converter(oper)), ref value))
            {
                foreach (var item in _viewModel.OrderList)
                {
                    foreach (var pkg in item.ProductList)
                    {
                        // A product with no weight is treated as weighing 0.
                        var newValue = Calc(pkg.Weight.GetValueOrDefault(), value, oper, 2);
                        // A negative result is stored as 1. A result of exactly 0 is kept as 0.
                        pkg.Weight = newValue < 0 ? 1 : newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the arithmetic named by the menu Tag to every unit price, rounded to two
        /// decimals with no lower bound, so Subtract can make a price negative.
        /// </summary>
        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            var oper = (e.OriginalSource as MenuItem).Tag as string;
            double value = 0.0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(oper)), ref value))
            {
                foreach (var item in _viewModel.OrderList)
                {
                    foreach (var pkg in item.ProductList)
                    {
                        pkg.UnitPrice = Calc(pkg.UnitPrice, value, oper, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Integer arithmetic for the quantity bulk edit. An unknown type leaves the value
        /// unchanged.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch (type)
            {
                case "Add":
                    return source + value;

                case "Subtract":
                    return source - value;

                case "Multiply":
                    return source * value;

                case "Divide":
                    try
                    {
                        // Integer division truncates, so 7 Divide 2 gives 3. A divisor of 0 throws
                        // DivideByZeroException, which the catch turns back into the old value.
                        return source / value;
                    }
                    catch
                    {
                        return source;
                    }

                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Double arithmetic for the weight and price edits. Each result is rounded to disits
        /// decimals, so 10 Divide 3 gives 3.33, and an unknown type returns source unchanged.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            switch (type)
            {
                case "Add":
                    return Math.Round(source + value, disits);

                case "Subtract":
                    return Math.Round(source - value, disits);

                case "Multiply":
                    return Math.Round(source * value, disits);

                case "Divide":
                    try
                    {
                        // Double division by 0 does not throw, so a divisor of 0 keeps the old
                        // value here rather than giving infinity or NaN.
                        return value == 0 ? source : Math.Round(source / value, disits);
                    }
                    catch
                    {
                        return source;
                    }

                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Turns a menu Tag into the title text used in the input prompts. An unknown tag gives
        /// null, and string.Format then inserts nothing.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add":
                    return Properties.Resources.AddTitle;

                case "Subtract":
                    return Properties.Resources.SubtractTitle;

                case "Multiply":
                    return Properties.Resources.MultiplyTitle;

                case "Divide":
                    return Properties.Resources.DivideTitle;

                case "Replace":
                    return Properties.Resources.ReplaceTitle;
            }
            return null;
        }

        /// <summary>
        /// Removes the tagged product from every order's list. Orders that do not contain it are
        /// left as they are, because Remove does nothing there.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as ImageButton).Tag as ESBOrderProduct;
            if (MessageBoxHelper.Confirm(Properties.Resources.ConfirmTheRemovalTheCurrentCustomsProducts))
            {
                foreach (var item in _viewModel.OrderList)
                {
                    item.ProductList.Remove(tag);
                }
            }
        }

        /// <summary>
        /// Gives every order the channel whose Value equals the menu item's Tag. When no channel
        /// matches, every order gets null.
        /// </summary>
        private void PostType_Click(object sender, RoutedEventArgs e)
        {
            MenuItem m = (MenuItem)sender;
            var value = m.Tag.ToString();
            foreach (var item in _viewModel.OrderList)
            {
                item.PostType = _viewModel.PostTypeList.FirstOrDefault(s => s.Value == value);
            }
        }

        /// <summary>
        /// Sets the same HaikwanCode on every product of every order. A cancelled dialog leaves
        /// them untouched.
        /// </summary>
        private void HaikwanCodeSetAs_Click(object sender, RoutedEventArgs e)
        {
            string value = null;
            if (InputDialog.ShowInputDialog(Properties.Resources.HaikwanCodeSetAsTitle, ref value))
            {
                foreach (var item in _viewModel.OrderList)
                {
                    foreach (var pkg in item.ProductList)
                    {
                        pkg.HaikwanCode = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same Replace or find-and-replace modes as the declared-name handlers, applied to each
        /// product's ItemCode.
        /// </summary>
        private void SKUSetAs_Click(object sender, RoutedEventArgs e)
        {
            var oper = ((MenuItem)e.OriginalSource).Tag.ToString();
            if (oper == "Replace")
            {
                string name = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.SKUSetAsTitle, ref name))
                {
                    foreach (var item in _viewModel.OrderList)
                    {
                        foreach (var pkg in item.ProductList)
                        {
                            pkg.ItemCode = name;
                        }
                    }
                }
            }
            else
            {
                FindAndReplace fr = new FindAndReplace();
                fr.Owner = this;
                bool? confirm = fr.ShowDialog();
                if (confirm == true)
                {
                    foreach (var item in _viewModel.OrderList)
                    {
                        foreach (var pkg in item.ProductList)
                        {
                            pkg.ItemCode = fr.Executed(pkg.ItemCode);
                        }
                    }
                }
                fr = null;
            }
        }

        private void DistributionSetAs_Click(object sender, RoutedEventArgs e)
        {
            string value = null;
            if (InputDialog.ShowInputDialog("统一设置配货信息为：", ref value))
            {
                foreach (var item in _viewModel.OrderList)
                {
                    foreach (var pkg in item.ProductList)
                    {
                        pkg.Distribution = value;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the TotalWeight of every order with one value. Product weights are left
        /// unchanged.
        /// </summary>
        private void TotalWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            double value = 0.0;
            if (InputDialog.ShowInputDialog("统一设置总重量为：", ref value))
            {
                foreach (var item in _viewModel.OrderList)
                {
                    item.TotalWeight = value;
                }
            }
        }

        /// <summary>
        /// Opens the sender-address editor. It is pre-filled from the saved file when one exists
        /// and empty otherwise, and submitSingle later requires that saved file.
        /// </summary>
        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            if(File.Exists(Common.SaveUrl))
            {
                AddressInfo.ShowDialog(Common.ReadAddess(), this, "寄件地址(英文地址)");
            }
            else
            {
                AddressInfo.ShowDialog(null, this, "寄件地址(英文地址)");
            }
               
            
        }

        /// <summary>
        /// Opens a fixed shipping web page through ProcessHelper.
        /// </summary>
        private void OpenDirectory_Click(object sender, RoutedEventArgs e)
        {
            ProcessHelper.OpenUri("http://cpws.ems.com.cn/shipping");
        }
        #endregion Event handling
    }
}
