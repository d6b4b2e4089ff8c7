/*
 * Shows a modal window where the user edits a batch of shop orders and submits each one as a JSON
 * POST to a logistics service's createOrder endpoint. The static ShowDialog entry point moves onto
 * the UI thread, builds the window, and the nested ViewModel wraps each LogisticsOrder2 in a
 * JOrder. When the window loads, the ViewModel fetches warehouses on a worker through ThreadProxy
 * and lets the user pick one. It then fetches service codes and maps each order's old shipping way
 * onto one of them. Menu handlers apply bulk edits across all orders, and submission runs on a
 * worker with results handled in a callback.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.ELTENIA
{
    public partial class MainWindow : BaseWindow
    {
        /// <summary>
        /// The same instance is the window's DataContext, so the button handlers and the XAML
        /// bindings work on one shared state.
        /// </summary>
        readonly ViewModel _viewModel;

        /// <summary>
        /// Static and shared by every MainWindow, and overwritten in each constructor, so it holds
        /// the company of the most recently created window.
        /// </summary>
        public static LogisticsCompany Company;

        private MainWindow(
            ReadOnlyCollection<LogisticsOrder2> datas,
            ShopType type, LogisticsCompany company)
        {
            // Assigned before InitializeComponent, so anything that reads MainWindow.Company while
            // the components are built already sees this window's company.
            Company = company;
            this.Title = string.Format("提交到{0}", DisplayHelper.GetDisplayName(company));

            InitializeComponent();

            // The ViewModel constructor subscribes to this window's Loaded event, so it has to be
            // created before the dialog is shown for the warehouse fetch to run.
            this.DataContext = this._viewModel = new ViewModel(this, datas, type, company);
        }

        /// <summary>
        /// Returns true only when DialogResult ends up true, which happens in RemoveSubmited after
        /// every order is submitted and the user agrees to close. Exit and closing the window
        /// return false.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                var w = new MainWindow(datas, type, company);

                return w.ShowDialog() == true;
            }
            else
            {
                // Off the UI thread, the method invokes itself through the dispatcher. The nested
                // call then takes the first branch, and Invoke blocks the caller until the dialog
                // closes.
                var result_func = new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>(MainWindow.ShowDialog);

                return (bool)Application.Current.Dispatcher.Invoke(result_func, datas, type, company);
            }
        }
        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            // The result of the login dialog is not used here. The stored account is read again on
            // the next request.
            Login.ShowDialog(this);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            this._viewModel.MappingShippingWay();
        }
        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                this._viewModel.RessetAll();
            }
        }

        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                this._viewModel.RemoveSubmited();
            }
        }
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                this._viewModel.SubmitAll();
            }
        }
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window closes it, and ShowDialog then returns false.
            this.DialogResult = false;
        }
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // The clicked button's Tag must carry the row's JOrder. Any other Tag makes the
                // cast throw InvalidCastException.
                this._viewModel.Submit((JOrder)((Button)sender).Tag);
            }
        }
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                this._viewModel.Reset((JOrder)((Button)sender).Tag);
            }
        }
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                this._viewModel.Remove((JOrder)((Button)sender).Tag);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Prompts for credentials when no ELTENIA account is stored, since every request sends
            // the first account element as its AuthToken.
            if (!Common.CheckAccount(LogisticsCompany.ELTENIA))
            {
                Login.ShowDialog(this);
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag names the operation (Add, Subtract, Multiply, Divide or
            // Replace), which is passed to both Converter and Calc.
            string type = ((MenuItem)e.OriginalSource).Tag as string;
            int inputValue = 0;
            // One integer from the dialog is applied to every product of every order. Cancelling
            // leaves all quantities unchanged.
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref inputValue))
            {
                foreach (var item in this._viewModel.OrderList)
                {
                    foreach (var product in item.ProductList)
                    {
                        var result = Calc(product.Quantity, inputValue, type);
                        // Quantities are clamped to at least 1. For example, 3 minus 5 gives -2
                        // and is stored as 1, and 3 divided by 5 gives 0 and is also stored as 1.
                        if (result < 1)
                        {
                            product.Quantity = 1;
                        }
                        else
                        {
                            product.Quantity = result;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Combines the current quantity with the entered value according to the operation name. An
        /// unknown name returns the source unchanged.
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
                    // Integer division truncates, so 7 / 2 gives 3. Dividing by zero throws
                    // DivideByZeroException, which is caught here so the quantity stays as it was.
                    try
                    {
                        return source / value;
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// Gives the localized operation title that is formatted into the input dialog's caption.
        /// For an unknown name it returns null, which string.Format renders as empty text.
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
                default:
                    return null;
            }
        }

        private void PostType_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;
            string val = menuItem.Tag.ToString();

            foreach (var item in this._viewModel.OrderList)
            {
                // Every order gets the post type whose Value equals the menu item's Tag. If none
                // matches, FirstOrDefault yields null and the order's current choice is cleared.
                item.Model = _viewModel.PostTypeList.FirstOrDefault(s => s.Value == val);
            }
        }
        private void OrderType_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;
            string val = menuItem.Tag.ToString();

            foreach (var item in this._viewModel.OrderList)
            {
                // Same pattern as PostType_Click, but it matches on OrderTypeList, so a missing
                // match clears each order's OrderType.
                item.OrderType = _viewModel.OrderTypeList.FirstOrDefault(s => s.Value == val);
            }
        }
        private void SKUSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag.ToString();
            // Replace overwrites every SKU with one entered string. Any other tag opens
            // FindAndReplace, whose Executed method transforms each existing SKU.
            if (type == "Replace")
            {
                string value = string.Empty;

                if (InputDialog.ShowInputDialog(Properties.Resources.SKUSetAsTitle, ref value))
                {
                    foreach (var item in this._viewModel.OrderList)
                    {
                        foreach (var product in item.ProductList)
                        {
                            product.Sku = value;
                        }
                    }
                }
            }
            else
            {
                var d = new FindAndReplace();
                d.Owner = this;
                if (d.ShowDialog() == true)
                {
                    foreach (var item in this._viewModel.OrderList)
                    {
                        foreach (var product in item.ProductList)
                        {
                            product.Sku = d.Executed(product.Sku);
                        }
                    }
                }
            }
        }
    
        private void StoreHouse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var type =((Entity.JType)((ComboBox)sender).SelectedValue).Value;
        }
        private void Expe_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag;
        }
        /// <summary>
        /// Holds the order rows, the warehouse and service-code lists fetched from the service, and
        /// the busy state. It carries out the reset, remove, map and submit commands that the
        /// window forwards to it.
        /// </summary>
        class ViewModel : System.ComponentModel.INotifyPropertyChanged
        {
            readonly ReadOnlyCollection<LogisticsOrder2> _datas;
            readonly ShopType _shopType;
            readonly MainWindow _owner;
            readonly LogisticsCompany _company;
            Dictionary<string,List<Entity.JType>> DicChannelDatas;
            Entity.JType _pType;
            IList<Country2> _countrys;
            ObservableCollection<Entity.JType> _orderTypeList;
            ObservableCollection<Entity.JType> _storeHouseList;
            Entity.JType _storeHouse;

            public ViewModel(
                MainWindow owner,
                ReadOnlyCollection<LogisticsOrder2> datas,
                ShopType type, LogisticsCompany company)
            {
                this._owner = owner;
                this._datas = datas;
                this._shopType = type;
                this._company = company;

                var orderlist = new List<JOrder>();
                foreach (var item in datas)
                {
                    // Each source order is wrapped together with the shop type, which CreateData
                    // later turns into the orderType field through GestType.
                    orderlist.Add(new JOrder(item, type));
                }

                this.OrderList = new ObservableCollection<JOrder>(orderlist);

                // The warehouse fetch is deferred to Loaded so that the selection dialog it opens
                // can use the shown window as its owner.
                this._owner.Loaded += _owner_Loaded;
            }

            public IList<Country2> Countrys
            {
                get
                {
                    // Loaded lazily from Country2Collection.Current on first read and then cached
                    // for the ViewModel's lifetime.
                    if (this._countrys == null)
                    {
                        _countrys = Country2Collection.Current;
                    }
                    return this._countrys;
                }
            }

            /// <summary>
            /// Posts an empty JSON object to the getStoreCode endpoint and turns each entry of the
            /// reply's data array into a JType built from storeName, storeCode and NID. A non-OK
            /// message is shown and an empty list is returned. Any exception, such as a network
            /// error, bad JSON or a missing field, is shown and yields null.
            /// </summary>
            private List<Entity.JType> GetCurrency()
            {
                var data = new List<Entity.JType>();
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        var acccount = Common.GetAccount(LogisticsCompany.ELTENIA);
                        client.Headers["Content-Type"] = "application/json";
                        // The first element of the stored ELTENIA account is sent as the auth
                        // token on every request.
                        client.Headers["AuthToken"] = acccount[0];

                        // An anonymous type with no members serializes to {}, so the request body
                        // is an empty JSON object.
                        var postData = new { };

                        var dc = Encoding.UTF8.GetString(client.UploadData(Common.GetSubUri(_company)+
                        "getStoreCode",
                            "POST",Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postData))));

                        JObject jo = JObject.Parse(dc);

                        // Needs the message to be exactly OK, whereas submitSingle accepts any
                        // message that contains OK.
                        if (jo["message"].Value<string>() == "OK")
                        {
                            foreach (var item in jo["data"].Value<JArray>())
                            {
                                var itemobj = (JObject)item;
                                data.Add(new Entity.JType(itemobj["storeName"].Value<string>(), itemobj["storeCode"].Value<string>()
                                    , itemobj["NID"].Value<string>()));
                            }

                        }
                        else
                        {
                            MessageBoxHelper.ShowMessage(jo["message"].Value<string>());
                        }
                    }
                }
                catch (Exception exp)
                {
                    MessageBoxHelper.ShowMessage(exp.Message);
                    return null;
                }
                return data;
            }
            /// <summary>
            /// Same request pattern as GetCurrency, but against getServiceCode, building each JType
            /// from name, serviceCodeApi and NID. It has the same empty-list and null results on
            /// failure.
            /// </summary>
            private List<Entity.JType> GetCurrencys()
            {
                var data = new List<Entity.JType>();
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        var acccount = Common.GetAccount(LogisticsCompany.ELTENIA);
                        client.Headers["Content-Type"] = "application/json";
                        client.Headers["AuthToken"] = acccount[0];

                        var postData = new { };

                        var dc = Encoding.UTF8.GetString(client.UploadData(Common.GetSubUri(_company) +
                          "getServiceCode",
                            "POST", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postData))));

                        JObject jo = JObject.Parse(dc);

                        if (jo["message"].Value<string>() == "OK")
                        {
                            foreach (var item in jo["data"].Value<JArray>())
                            {
                                var itemobj = (JObject)item;
                                data.Add(new Entity.JType(itemobj["name"].Value<string>(), itemobj["serviceCodeApi"].Value<string>(),
                                    itemobj["NID"].Value<string>()));
                            }
                        }
                        else
                        {
                            MessageBoxHelper.ShowMessage(jo["message"].Value<string>());
                        }
                    }
                }
                catch (Exception exp)
                {
                    MessageBoxHelper.ShowMessage(exp.Message);
                    return null;
                }
                return data;
            }
            void _owner_Loaded(object sender, RoutedEventArgs e)
            {
                GetWarehouse();
            }

            void GetWarehouse()
            {
                // IsWaiting and WaitMessage raise PropertyChanged, so bound controls can show the
                // busy state while the worker runs.
                IsWaiting = true;
                WaitMessage = "正在获取物流仓库信息……";

                // GetCurrency runs on a ThreadProxy worker, and its list, or null on failure,
                // comes back in result.Result to the callback.
                ThreadProxy.Execute<List<Entity.JType>>(this.GetCurrency,
                             new Action<ThreadProxyCallbackResult>(this.GetLogisticsWayCallback), null);
            }


             /// <summary>
             /// A null result skips the warehouse and service-code steps. An empty list skips the
             /// selection dialog, so StoreHouse stays as it was. MappingShippingWay runs in every
             /// case.
             /// </summary>
             void GetLogisticsWayCallback(ThreadProxyCallbackResult result)
            {
                IsWaiting = false;

                if (result.Result != null)
                {
                    StoreHouseList = new ObservableCollection<Entity.JType>(result.Result as List<Entity.JType>);
                    if (StoreHouseList != null && StoreHouseList.Count > 0)
                    {
                        // The user picks one warehouse from the fetched list. The dialog's return
                        // value becomes StoreHouse and may be null.
                        StoreHouse = WareHouseMap.ShowDialog(StoreHouseList, this._owner);

                    }

                    if (StoreHouse != null)
                    {
                        // Service codes are fetched only after a warehouse is chosen. If that
                        // fetch fails, PostTypeList becomes null, and the mapping below then gets
                        // no names to map to.
                        var posts = GetCurrencys();
                        PostTypeList = posts == null ? null : new ReadOnlyCollection<Entity.JType>(posts);
                    }
                }
                this.MappingShippingWay();
            }
            public ObservableCollection<Entity.JType> OrderTypeList
            {
                get
                {
                    return this._orderTypeList;
                }
                set
                {
                    // Only assigning a different instance raises PropertyChanged. Changes inside
                    // the collection are reported by ObservableCollection itself.
                    if (!ReferenceEquals(this._orderTypeList, value))
                    {
                        this._orderTypeList = value;
                        this.OnPropertyChanged("OrderTypeList");
                    }
                }
            }

            public ObservableCollection<Entity.JType> StoreHouseList
            {
                get
                {
                    return this._storeHouseList;
                }
                set
                {
                    if (!ReferenceEquals(this._storeHouseList, value))
                    {
                        this._storeHouseList = value;
                        this.OnPropertyChanged("StoreHouseList");
                    }
                }
            }
            public Entity.JType StoreHouse
            {
                get
                {
                    return this._storeHouse;
                }
                set
                {
                    if (!ReferenceEquals(this._storeHouse, value))
                    {
                        this._storeHouse = value;
                        this.OnPropertyChanged("StoreHouse");
                    }
                }
            }
          
            /// <summary>
            /// Sends the distinct old shipping ways and the available post-type names to
            /// LogisticsHelper.Mapping, which returns a dictionary from old way to name. Each order
            /// whose way has an entry gets the first post type with that name. Orders without an
            /// entry keep their current Model.
            /// </summary>
            public void MappingShippingWay()
            {
                // Distinct means each way is sent once. For example, ten orders that use two
                // shipping ways produce a two-element array.
                var ways = this.OrderList.Select(o => o.Source.OldLogistics.ShippingWay).Distinct().ToArray();
                var logisticsWayNames = this.PostTypeList?.Select(o => o.Name)?.ToArray();
                var mappingResult = new LogisticsHelper().Mapping(
                    this._shopType,
                    this._company,
                    ways,
                    logisticsWayNames,
                    true);

                if (mappingResult != null)
                {
                    foreach (var item in this.OrderList)
                    {
                        string name;
                        if (mappingResult.TryGetValue(item.Source.OldLogistics.ShippingWay, out name))
                        {
                            // If PostTypeList is null, or no entry has the mapped name, the
                            // order's Model becomes null.
                            item.Model = this.PostTypeList?.FirstOrDefault(o => o.Name == name);
                        }
                    }
                }
            }

            #region app

            /// <summary>
            /// NonSerialized on the event's backing field keeps subscribers out of any
            /// serialization of the object.
            /// </summary>
            [NonSerialized]
            System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

            bool _isWaiting;
            public bool IsWaiting
            {
                get { return _isWaiting; }
                // Only the ViewModel itself toggles the busy state, including from the submit
                // worker.
                private set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged("IsWaiting");
                    }
                }
            }

            string _waitMessage;
            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged("WaitMessage");
                    }
                }
            }

            /// <summary>
            /// Assigned once in the constructor. Later changes happen through Remove and Clear on
            /// the same collection, so bindings keep the same instance.
            /// </summary>
            public ObservableCollection<JOrder> OrderList
            {
                get;
                private set;
            }

            #endregion app
             
            ReadOnlyCollection<Entity.JType> _postTypeList;
            public ReadOnlyCollection<Entity.JType> PostTypeList
            {
                get
                {
                    return this._postTypeList;
                }
                set
                {
                    if (!ReferenceEquals(this._postTypeList, value))
                    {
                        this._postTypeList = value;
                        this.OnPropertyChanged("PostTypeList");
                    }
                }
            }

            /// <summary>
            /// Resets every order and then runs the shipping-way mapping again, so each row gets a
            /// post type from the current mapping.
            /// </summary>
            internal void RessetAll()
            {
                foreach (var item in this.OrderList)
                {
                    this.Reset(item);
                }

                this.MappingShippingWay();
            }
            internal void Reset(JOrder item)
            {
                item.Reset();
            }

            internal void RemoveSubmited()
            {
                // ToArray takes a snapshot first, because removing items from OrderList while the
                // Where query enumerates it would throw InvalidOperationException.
                var submitted = this.OrderList.Where(o => o.IsSubmitted == true).ToArray();
                // This branch also runs when OrderList is empty, because 0 equals 0. Yes closes
                // the window with a true result, and No empties the list.
                if (this.OrderList.Count == submitted.Length)
                {
                    if (MessageBoxHelper.ConfirmYesNo(Lang.AllSubmittedIsCloseWindow))
                    {
                        this._owner.DialogResult = true;
                    }
                    else
                    {
                        this.OrderList.Clear();
                    }
                }
                else
                {
                    foreach (var item in submitted)
                    {
                        this.Remove(item);
                    }
                }
            }
            internal void Remove(JOrder item)
            {
                this.OrderList.Remove(item);
            }

            internal void SubmitAll()
            {
                // Only orders that are not yet submitted are sent. If there are none, SubmitSelect
                // shows NotCanSubmitOrder.
                this.SubmitSelect(this.OrderList.Where(o => o.IsSubmitted == false).ToArray());
            }
            internal void Submit(JOrder item)
            {
                this.SubmitSelect(item);
            }

            /// <summary>
            /// Through params, a single order arrives as a one-element array. A null or empty array
            /// stops with a message and starts no worker.
            /// </summary>
            internal void SubmitSelect(params JOrder[] orderList)
            {
                if (orderList == null || orderList.Length == 0)
                {
                    MessageBoxHelper.ShowMessage(Lang.NotCanSubmitOrder);
                    return;
                }

                // The array goes both to the worker and to the callback's Tag, so the callback can
                // resubmit the same orders after a new login.
                ThreadProxy.Execute<JOrder[], bool>(submitSelect, orderList,
                    this.SubmitedCallback,orderList);
            }

            /// <summary>
            /// An UnlicensedException offers a new login and then resubmits the same orders. Other
            /// errors are shown as messages. A true result means at least one order went through,
            /// and the user is then offered removal of submitted rows.
            /// </summary>
            void SubmitedCallback(ThreadProxyCallbackResult result)
            {
                if (result.HasError)
                {
                    if (result.Error is UnlicensedException)
                    {
                        if (MessageBoxHelper.ConfirmYesNo("用户Id或密码有误，是否请重新输入？")
                            && Login.ShowDialog(this._owner))
                        {
                            this.SubmitSelect(result.Tag as JOrder[]);
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                }
                else
                {
                    if ((bool)result.Result == true && MessageBoxHelper.ConfirmYesNo(Lang.IsRemoveSubmitted))
                    {
                        RemoveSubmited();
                    }
                }
            }
            /// <summary>
            /// Returns true if any order was submitted. For example, if only the second of three
            /// succeeds, the result is still true. The finally block clears the busy state even
            /// when an exception escapes.
            /// </summary>
            bool submitSelect(JOrder[] items)
            {
                this.IsWaiting = true;

                bool result = false;

                try
                {
                    for (int i = 0; i < items.Length; i++)
                    {
                        // The progress value is the fraction done before each item, so four items
                        // show 0, 0.25, 0.5 and 0.75.
                        this.WaitMessage = string.Format(Formats.SubmittingOrder, (i * 1d / items.Length));

                        if (submitSingle(items[i]))
                        {
                            result = true;
                        }
                    }
                }
                finally
                {
                    this.WaitMessage = string.Empty;
                    this.IsWaiting = false;
                }

                return result;
            }

            /// <summary>
            /// A non-empty item.Error is copied to ErrorMessage and no request is made. Otherwise
            /// the order is posted to createOrder, and any exception becomes the row's
            /// ErrorMessage.
            /// </summary>
            bool submitSingle(JOrder item)
            {
                var error = item.Error;
                if (string.IsNullOrWhiteSpace(error))
                {
                    try
                    {
                        using (WebClient client = new WebClient())
                        {
                            var acccount = Common.GetAccount(LogisticsCompany.ELTENIA);
                            client.Headers["Content-Type"] = "application/json";
                            client.Headers["AuthToken"] = acccount[0];
                            var dcs = client.UploadData(Common.GetSubUri(_company)
                                + "createOrder",
                                "POST", Encoding.UTF8.GetBytes(CreateData(item)));
                            var dc = Encoding.UTF8.GetString(dcs);
                            JObject jo = JObject.Parse(dc);
                            if (jo["message"].Value<string>().Contains("OK"))
                            {
                                string trackNum = jo["data"]["guid"].Value<string>();
                                // The returned guid is stored as the tracking number, together
                                // with the selected post type's name, in the order's NewLogistics.
                                item.Source.NewLogistics = new LogisticsResult2(null, item.Model.Name, null, null, trackNum, null, null, null);
                                item.ErrorMessage = string.Empty;
                                item.IsSubmitted = true;
                                return true;
                            }
                            else
                            {
                                item.ErrorMessage = jo["message"].Value<string>();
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
                else
                {
                    item.ErrorMessage = error;
                    return false;
                }
            }

            /// <summary>
            /// Builds the createOrder JSON body. Each product contributes price × quantity to
            /// sumPrice and weight × quantity to sumWeight. For example, price 2.5, weight 0.1 and
            /// quantity 4 add 10 and 0.4. StoreHouse and Model must both be set, or a
            /// NullReferenceException is thrown, which submitSingle records as the row's error.
            /// </summary>
            string CreateData(JOrder order)
            {
                var acccount = Common.GetAccount(LogisticsCompany.ELTENIA);
                var products = new System.Collections.ArrayList();
                double sumPrice = 0;
                double sumWeight = 0;
                foreach (var item in order.ProductList)
                {
                    var postData = new { sku = item.Sku, qty = item.Quantity, declRemarkCn = item.ProductCnName, declRemarkEn = item.ProductEnName, uniCustomsWeight = item.ProductWeight, decprice = item.ProductPrice };
                    sumPrice += double.Parse(item.ProductPrice.ToString()) * item.Quantity;
                    sumWeight += double.Parse(item.ProductWeight.ToString()) * item.Quantity;
                    products.Add(postData);
                }

                var buyerId = order.ReferNo;
                // The order date is the local time at the moment of submission, not the time of
                // the original shop order.
                var orderDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                var orderType = GestType(order.Type);
                var recevierName = order.ReceiverName;
                var recevierMSN = order.ReceiverPhone;
                if (recevierMSN != null && recevierMSN.Count() < 4)
                {
                    recevierMSN = order.ReceiverPhone;
                }
                else
                {
                    recevierMSN = order.ReceiverSms;
                }
                var recevierCountryBN = order.ReceiverCountry.Code;
                var recevierCountryEN = order.ReceiverCountry.NameEN;
                var recevierState = order.ReceiverProvince;
                var recevierCity = order.ReceiverCity;
                var address1 = order.ReceiverAddr;
                var Postcode = order.ReceiverPostcode;
                // The currency is fixed, whatever the products' source currency is.
                var result_Currency = "USD";
                var remark = order.Memo;

                string warehouseCode = this.StoreHouse.Value;
                var postDatas = new
                {
                    buyerId = buyerId,
                    orderDate = orderDate,
                    orderType = orderType,
                    recevierName = recevierName,
                    recevierMSN = recevierMSN,
                    recevierCountryBN = recevierCountryBN,
                    recevierCountryEN = recevierCountryEN,
                    recevierState = recevierState,
                    recevierCity = recevierCity,
                    address1 = address1,
                    Postcode = Postcode,
                    result_Currency = result_Currency,
                    remark = remark,
                    sumPrice = sumPrice,
                    sales_record_no = order.ReferNo,
                    channel_code = order.Model.Value,
                    storeNID = warehouseCode,
                    totalWeight = Math.Round(sumWeight, 3),
                    tracknum = order.TrackNum,
                    items = products
                };
                return JsonConvert.SerializeObject(postDatas);
            }

            /// <summary>
            /// Maps four ShopType values to lowercase platform keys. Any other shop type produces
            /// an empty string.
            /// </summary>
            private string GestType(ShopType type)
            {
                var orderType = string.Empty;
                switch (type)
                {
                    case ShopType.ALiEXPRESS:
                        orderType = "aliexpress";
                        break;
                    case ShopType.ebay:
                        orderType = "ebay";
                        break;
                    case ShopType.DHGate:
                        orderType = "dhgate";
                        break;
                    case ShopType.Wish:
                        orderType = "wish";
                        break;
                }
                return orderType;
            }
           
        }
    }
}
