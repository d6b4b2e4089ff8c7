/*
 * Builds and submits shipping packages for a batch of shop orders: it wraps each source order in
 * an EbayCLOrder, loads the available service channels and drop-off sites from the remote
 * interface, and posts one AddPackage request per order. The constructor fills Orders and hooks
 * the window's Loaded event. That event starts the channel fetch, whose callback sets Channels,
 * starts the drop-off site fetch and maps old shipping ways onto the new channels. Submit then
 * serialises each order with GetOrder, sends it and writes the tracking result, or the error text,
 * back onto that order. IsWaiting and WaitMessage are the shared busy state that the view binds
 * to.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.EbayCL
{
    public class ViewModels : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        /// <summary>
        /// Marked NonSerialized so that serialising the view model does not also try to serialise
        /// the subscribers attached through the custom add/remove accessors below.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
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

        #endregion

        private CreateOrder createOrder;

        /// <summary>
        /// The merge choice is asked once and persisted through LogisticsClientHelper, so later
        /// windows reuse it without prompting. A stored first value of "0" means no merge, and any
        /// other stored value means merge. If Read returns null, no order is wrapped and Orders
        /// ends up empty.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.createOrder = createOrder;
            Source = datas;
            ShopType = type;
            List<EbayCLOrder> list = new List<EbayCLOrder>();
            if (!LogisticsClientHelper.Exists())
            {
                // The prompt asks whether products with the same English name should be merged;
                // the answer is saved as "1" or "0" and passed to every EbayCLOrder as its merge
                // flag.
                if (MessageBoxHelper.Confirm("是否合并英文品名相同的产品"))
                {
                    LogisticsClientHelper.Save("1");
                    foreach (var item in datas)
                    {
                        list.Add(new EbayCLOrder(item, true));
                    }
                }
                else
                {
                    LogisticsClientHelper.Save("0");
                    foreach (var item in datas)
                    {
                        list.Add(new EbayCLOrder(item, false));
                    }
                }
            }
            else
            {
                string[] LogisticsClients = LogisticsClientHelper.Read();
                if (LogisticsClients != null)
                {
                    if (LogisticsClients[0] == "0")
                    {
                        foreach (var item in datas)
                        {
                            list.Add(new EbayCLOrder(item, false));
                        }
                    }
                    else
                    {
                        foreach (var item in datas)
                        {
                            list.Add(new EbayCLOrder(item, true));
                        }
                    }
                }
            }
            Orders = new ObservableCollection<EbayCLOrder>(list);
            // Defaults the selection to the entry whose Value is "0"; MyType stays null if
            // EbayCLOrder.MyTypes has no such entry.
            MyType = this.MyTypes.FirstOrDefault(s => s.Value == "0");
            // The channel fetch is deferred until the window has loaded, so its callbacks, which
            // may set DialogResult, run against a shown dialog.
            this.createOrder.Loaded += createOrder_Loaded;
        }

        private void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            ThreadProxy.Execute(GetLogisticsWays, GetLogisticsWayCallback);
        }

        public ReadOnlyCollection<LogisticsOrder2> Source { get; private set; }

        public ShopType ShopType { get; private set; }

        public ObservableCollection<EbayCLOrder> Orders { get; private set; }

        /// <summary>
        /// Exposes the shared static list from EbayCLOrder, so every view model instance sees the
        /// same option list.
        /// </summary>
        public List<MyTypes> MyTypes { get { return EbayCLOrder.MyTypes; } }

        private MyTypes myType;
        public MyTypes MyType
        {
            get { return myType; }
            set
            {
                if (myType != value)
                {
                    myType = value;
                    OnPropertyChanged("MyType");
                }
            }
        }

        /// <summary>
        /// On an authorisation error, the user can log in again, which restarts the same fetch with
        /// this callback. Declining or cancelling the login closes the dialog with a false result
        /// if it is open. Any other error is only shown in a message box. A null result also closes
        /// the dialog.
        /// </summary>
        private void GetLogisticsWayCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                if (result.Error is UnlicensedException)
                {
                    if (MessageBoxHelper.Confirm("token或者user_key输入错误，是否重新输入？"))
                    {
                        if (LoginWindow.ShowWindow())
                        {
                            ThreadProxy.Execute(GetLogisticsWays, GetLogisticsWayCallback);
                            return;
                        }
                        else
                        {
                            if (createOrder.IsOpen())
                            {
                                createOrder.DialogResult = false;
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (createOrder.IsOpen())
                        {
                            createOrder.DialogResult = false;
                            return;
                        }
                    }
                }
                else
                {
                    MessageBoxHelper.ShowDialogMessage(result.Error.Message, null);
                }
                return;
            }
            var lgs = (MyTypes[])result.Result;
            if (lgs == null)
            {
                if (createOrder.IsOpen())
                {
                    createOrder.DialogResult = false;
                    return;
                }
            }
            else
            {
                // Channels must be assigned before MappingWays runs, because the mapping reads
                // Channels for its candidate names. The drop-off site fetch is started first and
                // is handled separately by GetLocationCallback.
                Channels = new ObservableCollection<MyTypes>(lgs);
                ThreadProxy.Execute(GetDropoffSiteList, GetLocationCallback);
                MappingWays();
            }
        }

        private void GetLocationCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowDialogMessage(result.Error.Message, null);
                return;
            }
            var lgs = (MyTypes[])result.Result;
            // Without an error the result is taken as an array; the same callback then gives every
            // order the first drop-off site.
            DropoffSiteList = new ObservableCollection<MyTypes>(lgs);
            MappingLoctions();
        }

        private void MappingLoctions()
        {
            // Every order gets the same default site: with sites A and B loaded, all orders show
            // A. An empty list leaves DropoffSite null.
            foreach (var item in Orders)
            {
                item.DropoffSite = DropoffSiteList.FirstOrDefault();
            }
        }

        private ObservableCollection<MyTypes> _dropoffSiteList;
        public ObservableCollection<MyTypes> DropoffSiteList
        {
            get
            {
                return _dropoffSiteList;
            }
            set
            {
                if (_dropoffSiteList != value)
                {
                    _dropoffSiteList = value;
                    OnPropertyChanged("DropoffSiteList");
                }
            }
        }

        /// <summary>
        /// A resultCode of "200" counts as success, and each dropoffSiteList entry becomes a
        /// MyTypes with its name and dropoffSiteId. On any other code, the text from
        /// Helper.GetError is thrown when it is not blank, otherwise the server's status message.
        /// Unlike GetLogisticsWays, this method does not touch IsWaiting.
        /// </summary>
        public MyTypes[] GetDropoffSiteList()
        {
            if (Helper.ValidationLogin())
            {
                try
                {
                    JObject response = JObject.Parse(Helper.GetInterfaceWay(InterfaceWay.GetDropoffSiteList));
                    if (response["status"]["resultCode"].Value<string>().Equals("200"))
                    {
                        JArray jarray = response["data"]["dropoffSiteList"].Value<JArray>();
                        List<MyTypes> list = new List<MyTypes>();
                        MyTypes type;
                        foreach (var dropoffSite in jarray)
                        {
                            type = new MyTypes();
                            type.Name = dropoffSite["name"].Value<string>();
                            type.Value = dropoffSite["dropoffSiteId"].Value<string>();
                            list.Add(type);
                        }
                        return list.ToArray();
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(Helper.GetError(response["status"]["resultCode"].Value<string>())))
                        {
                            throw new Exception(Helper.GetError(response["status"]["resultCode"].Value<string>()));
                        }
                        else
                        {
                            throw new Exception(response["status"]["message"].Value<string>());
                        }
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                throw new Exception("请填写好授权信息!");
            }
        }

        /// <summary>
        /// The distinct old shipping ways of all source orders are mapped onto the channel names.
        /// Each order then takes the channel whose Name equals the mapped value for its own old
        /// shipping way. When Mapping returns null, the orders keep their current ExpressTypeNew.
        /// </summary>
        public void MappingWays()
        {
            var mapResult = new LogisticsHelper().Mapping(ShopType, LogisticsCompany.KingGlobalAu, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(),
                Channels.Select(c => c.Name).ToArray(), true);
            if (mapResult != null)
            {
                foreach (var order in Orders)
                {
                    order.ExpressTypeNew = Channels.First(p => p.Name == mapResult[order.Source.OldLogistics.ShippingWay]);
                }
            }
        }

        public ObservableCollection<MyTypes> Channels
        {
            get { return channels; }
            set
            {
                if (channels != value)
                {
                    channels = value;
                    OnPropertyChanged("Channels");
                }
            }
        }
        private ObservableCollection<MyTypes> channels;

        /// <summary>
        /// Runs through ThreadProxy and sets the busy flag and loading text for the duration of the
        /// request; the finally block clears both whether the call succeeds or throws. Each
        /// serviceList entry becomes a MyTypes named "Chinese name(English name)", for example
        /// "X(Y)", with serviceId as its Value.
        /// </summary>
        private MyTypes[] GetLogisticsWays()
        {
            IsWaiting = true;
            WaitMessage = JSON.GTA.Lang.LoadingShippingWays;
            try
            {
                if (Helper.ValidationLogin())
                {
                    JObject response = JObject.Parse(Helper.GetInterfaceWay(InterfaceWay.GetServiceList));
                    if (response["status"]["resultCode"].Value<string>().Equals("200"))
                    {
                        JArray jarray = response["data"]["serviceList"].Value<JArray>();
                        List<MyTypes> list = new List<MyTypes>();
                        MyTypes type;
                        foreach (var service in jarray)
                        {
                            type = new MyTypes();
                            type.Name = string.Format("{0}({1})", service["nameZh"].Value<string>(), service["nameEn"].Value<string>());
                            type.Value = service["serviceId"].Value<string>();
                            list.Add(type);
                        }
                        return list.ToArray();
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(Helper.GetError(response["status"]["resultCode"].Value<string>())))
                        {
                            throw new Exception(Helper.GetError(response["status"]["resultCode"].Value<string>()));
                        }
                        else
                        {
                            throw new Exception(response["status"]["message"].Value<string>());
                        }
                    }
                }
                else
                {
                    throw new Exception("请填写好授权信息!");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                IsWaiting = false;
                WaitMessage = string.Empty;
            }
        }

        #region IsWaiting

        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }
        private string _waitMessage;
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

        #endregion

        /// <summary>
        /// Wraps the single-order submit in the busy flag. submit catches its own exceptions and
        /// reports failure through the return value and order.ErrorMessage.
        /// </summary>
        internal bool Submit(EbayCLOrder order)
        {
            IsWaiting = true;
            bool result = submit(order);
            IsWaiting = false;
            return result;
        }

        /// <summary>
        /// The request body comes from GetOrder. A parsed copy of it, with userKey replaced by
        /// "***", is what gets logged, so the body sent to AddPackage keeps the real key. Any
        /// exception, from building, sending or parsing, ends up as order.ErrorMessage and a false
        /// result.
        /// </summary>
        private bool submit(EbayCLOrder order)
        {
            try
            {
                Helper.GetCusPas();
                string url = Helper.Url + "AddPackage";
                string param = GetOrder(order);//新增包裹参数 
                string result = Helper.Webclient(url, Helper.QueryParams(), param);
                JObject logParam = JObject.Parse(param);
                logParam["userKey"] = "***";
                Helper.LoggerInfo("AddPackage", "shopId:" + logParam.ToString(Formatting.None), JsonConvert.SerializeObject(result));
                JObject response = JObject.Parse(result);
                if (response["status"]["resultCode"].Value<string>().Equals("200"))
                {
                    // A "200" reply stores the returned tracking number and package id, together
                    // with the chosen channel name, as the source order's new logistics result. It
                    // also marks the order submitted and clears any earlier error.
                    string trackingNumber = response["data"]["trackingNumber"].Value<string>();
                    string packageId = response["data"]["packageId"].Value<string>();
                    order.Source.NewLogistics = new LogisticsResult2(trackingNumber, order.ExpressTypeNew.Name, packageId: packageId);
                    order.IsSubmitted = true;
                    order.ErrorMessage = string.Empty;
                    return true;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(Helper.GetError(response["status"]["resultCode"].Value<string>())))
                    {
                        // When Helper.GetError knows the code, its text and the server message are
                        // joined with a full-width colon; otherwise only the server message is
                        // used.
                        throw new Exception(Helper.GetError(response["status"]["resultCode"].Value<string>()) + "：" + response["status"]["message"].Value<string>());
                    }
                    else
                    {
                        throw new Exception(response["status"]["message"].Value<string>());
                    }
                }

            }
            catch (Exception ex)
            {
                order.ErrorMessage = ex.Message;
            }

            return false;
        }

        private string GetOrder(EbayCLOrder order)
        {
            // userKey is the third element returned by Helper.GetCusPas, and sourceOrderNo is
            // "JSON-" followed by a timestamp. The drop-off agent fields use null-conditional
            // access, so an order without AgentAddress sends all three fields as null. itemList is
            // an ArrayList so that the anonymous item objects built below can be added to it.
            var shopId = new
            {
                userKey = Helper.GetCusPas()[2],
                sourceOrderNo = "JSON-" + Helper.Tmestamp().ToString(),
                generateTime = Helper.Tmestamp(),
                data = new
                {
                    receiver = new
                    {
                        address1 = order.Street1,
                        address2 = order.Street2,
                        city = order.City,
                        zipCode = order.PostCode,
                        phone = order.Phone,
                        name = order.Contact,
                        country = order.Country,
                        state = order.Province,
                    },
                    shipFromAddressId = order.ShipFromAddressId,
                    serviceId = order.ExpressTypeNew.Value,
                    width = order.Width,
                    length = order.Length,
                    height = order.Height,
                    remark = order.Remark,
                    consignPreferenceId = order.ConsignPreferenceId,
                    itemList = new ArrayList(),
                    dropOffAgent = new
                    {
                        collectionAgencyName = order.AgentAddress?.Name,
                        streetAddress = order.AgentAddress?.StreetAddress,
                        phone = order.AgentAddress?.Phone
                    }
                }
            };
            // Same-ItemId products are merged: the first line of an ItemId in ContainProduct gives
            // the TransactionId, weight and declared value, and the sent quantity is the sum over
            // all lines with that ItemId. Example: two lines of ItemId A with quantities 2 and 3
            // send one item of quantity 5, and the line objects keep their own quantities.
            foreach (var group in order.ContainProduct.GroupBy(o => o.ItemId))
            {
                var item = group.First();
                // receiptId joins the first line's ItemId and TransactionId with a hyphen, for
                // example ItemId A and TransactionId T1 give "A-T1". The declared value country is
                // always sent as "CN".
                var itemDate = new
                {
                    transactionId = item.TransactionId,
                    receiptId = item.ItemId + "-" + item.TransactionId,
                    itemId = item.ItemId,
                    buyerId = order.BuyerId,
                    quantity = group.Sum(o => o.Quantity),
                    ItemInfo = new
                    {
                        weight = item.Weight,
                        declareValue = item.DeclareValue,
                        declareValueCountry = "CN",
                        customsTitle_cn = item.CustomsTitleCn,
                        customsTitle_en = item.CustomsTitleEn,
                        batteryType = item.BatteryType,
                        storeCode = item.StoreCode,
                    }
                };
                shopId.data.itemList.Add(itemDate);
            }
            // Newtonsoft serialises the anonymous objects using their property names, so these
            // names, including ItemInfo and customsTitle_cn, are the JSON keys the AddPackage
            // interface receives.
            return JsonConvert.SerializeObject(shopId);
        }

        /// <summary>
        /// Orders are sent one after another under a single busy period. The return value is only
        /// the outcome of the last order in the array, or false when the array is empty. Each
        /// order's IsSubmitted and ErrorMessage record its own result.
        /// </summary>
        internal bool Submit(EbayCLOrder[] orders)
        {
            bool result = false;
            IsWaiting = true;
            foreach (var item in orders)
            {
                result = submit(item);
            }
            IsWaiting = false;
            return result;
        }
    }
}
