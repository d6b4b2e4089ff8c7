/*
 * Backs the CreateOrder window. Each LogisticsOrder2 is wrapped in an Order, warehouses and then
 * channels are loaded off the UI thread once the window is loaded, and orders are submitted to the
 * service. Loading is chained: createOrder_Loaded starts AccessToLogisticsChannels, and its
 * callback fills WarehouseChannels, auto-picks a warehouse and starts LogisticsChannels. That
 * callback fills OrderChannelsT and a warehouse-filtered OrderChannels, then maps each order's old
 * shipping way to a channel. Submitting builds JSON from the order, the selected warehouse and the
 * sender address, and records the reply on the Order. IsWaiting and WaitMessage drive the busy
 * indicator across these steps.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Resources;


namespace JSON.GTA.Logistics.SYBERIX
{
    public class ViewModels : INotifyPropertyChanged
    {
        /// <summary>
        /// IsWaiting and WaitMessage are set as a pair by each loading step, and both callbacks
        /// clear them before doing anything else.
        /// </summary>
        private bool _isWaiting;
        private string _waitMessage;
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
        /// NonSerialized keeps the handler list out of binary serialization. The explicit event
        /// accessors route every subscription to this field.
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
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Filled once in the constructor, one Order per source order in the same sequence; the
        /// private setter stops outside replacement.
        /// </summary>
        public ObservableCollection<Order> Orders { get; private set; }

        private CreateOrder createOrder;
        private ReadOnlyCollection<LogisticsOrder2> Source;
        private ShopType ShopType;
        /// <summary>
        /// Source keeps the original orders so MappingWays can read their old shipping ways. The
        /// first order is selected, or null when datas is empty.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            Source = datas;
            this.createOrder = createOrder;
            ShopType = type;
            var list = new List<Order>();
            foreach (var item in datas)
            {
                list.Add(new Order(item));
            }

            Orders = new ObservableCollection<Order>(list);

            // Loading waits for the window's Loaded event. The handler is never removed, so each
            // Loaded event restarts both the warehouse and the channel loads.
            this.createOrder.Loaded += createOrder_Loaded;
            SelectedItem = Orders.FirstOrDefault();
        }

        private Order _selectedItem;
        public Order SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        private IList<Country2> _countrys;
        public IList<Country2> Countrys
        {
            get
            {
                if (_countrys == null)
                {
                    // The first read caches the reference from Country2Collection.Current, and
                    // later reads return that same reference.
                    _countrys = Country2Collection.Current;
                }
                return _countrys;
            }
        }

        /// <summary>
        /// Batterys and Isinsurances use the same lazy caching, here of the static lists on Order.
        /// </summary>
        List<Channel> batterys;
        public List<Channel> Batterys
        {
            get
            {
                if (batterys == null)
                {
                    batterys = Order.Batterys;
                }
                return batterys;
            }
        }

        List<Channel> isinsurances;
        public List<Channel> Isinsurances
        {
            get
            {
                if (isinsurances == null)
                {
                    isinsurances = Order.Isinsurances;
                }
                return isinsurances;
            }
        }
        /// <summary>
        /// 仓库集合
        /// </summary>
        private ObservableCollection<WarehouseChannel> _warehouseChannels;
        public ObservableCollection<WarehouseChannel> WarehouseChannels
        {
            get { return _warehouseChannels; }
            set
            {
                if (_warehouseChannels != value)
                {
                    _warehouseChannels = value;
                    OnPropertyChanged("WarehouseChannels");
                }
            }
        }

        /// <summary>
        /// 当前选择的仓库
        /// </summary>
        private WarehouseChannel _warehousechannel;
        public WarehouseChannel Warehousechannel
        {
            get { return _warehousechannel; }
            set
            {
                if (_warehousechannel != value)
                {
                    _warehousechannel = value;
                    OnPropertyChanged("Warehousechannel");
                    // Changing the warehouse rebuilds OrderChannels from the full OrderChannelsT
                    // and remaps every order's channel. Before channels have loaded,
                    // OrderChannelsT is null and only the selection changes. The filter reads
                    // Warehousechannel.WarehouseId, so a non-null warehouse is expected once
                    // channels exist.
                    if (OrderChannelsT != null && OrderChannelsT.Count > 0)
                    {
                        OrderChannels = new ObservableCollection<Channel>(OrderChannelsT.Where(o => o.WarehouseId == Warehousechannel.WarehouseId));
                        //渠道匹配
                        MappingWays();
                    }
                }
            }
        }

        /// <summary>
        /// 渠道集合
        /// </summary>
        private ObservableCollection<Channel> _orderChannels;
        public ObservableCollection<Channel> OrderChannels
        {
            get { return _orderChannels; }
            set
            {
                if (_orderChannels != value)
                {
                    _orderChannels = value;
                    OnPropertyChanged("OrderChannels");
                }
            }
        }

        /// <summary>
        /// Holds the unfiltered channel list from LogisticsChannels; OrderChannels is rebuilt from
        /// it whenever the warehouse changes.
        /// </summary>
        private ObservableCollection<Channel> _orderChannelsT;
        public ObservableCollection<Channel> OrderChannelsT
        {
            get { return _orderChannelsT; }
            set
            {
                if (_orderChannelsT != value)
                {
                    _orderChannelsT = value;
                    OnPropertyChanged("OrderChannelsT");
                }
            }
        }

        private void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            IsWaiting = true;
            WaitMessage = "正在加载仓库......";
            // Starts AccessToLogisticsChannels through ThreadProxy, with GetWareHousesCallback
            // receiving its result or error.
            ThreadProxy.Execute(AccessToLogisticsChannels, GetWareHousesCallback);

        }

        /// <summary>
        /// 线程方法，获取仓库
        /// </summary>
        /// <returns></returns>
        private List<WarehouseChannel> AccessToLogisticsChannels()
        {
            // Both lists are fixed in code and are returned only when the login check passes.
            // Otherwise the exception reaches the callback as result.Error and is shown to the user.
            try
            {
                if (Helper.ValidationLogin())
                {
                    var channels = new List<WarehouseChannel>();
                    // Ids such as BZ reappear as the third value of the channels built in
                    // LogisticsChannels, which is how channels are grouped under a warehouse.
                    channels.Add(new WarehouseChannel("BZ", "浙江商业专线标准"));
                    channels.Add(new WarehouseChannel("TH", "浙江商业专线特惠"));
                    channels.Add(new WarehouseChannel("HY", "浙江商业专线海运"));
                    channels.Add(new WarehouseChannel("YX", "浙江商业专线优先"));
                    channels.Add(new WarehouseChannel("JJ", "浙江商业专线经济"));
                    channels.Add(new WarehouseChannel("KS", "浙江商业专线快速"));
                    channels.Add(new WarehouseChannel("ZJ01", "浙江e速宝优先普货"));
                    channels.Add(new WarehouseChannel("ZJ02", "浙江e速宝优先特货"));
                    channels.Add(new WarehouseChannel("ZJ03", "浙江e速宝经济普货"));
                    channels.Add(new WarehouseChannel("ZJ04", "浙江e速宝经济特货"));
                    channels.Add(new WarehouseChannel("ZJ05", "浙江e速宝特惠普货"));
                    channels.Add(new WarehouseChannel("ZJ06", "浙江e速宝特惠特货"));
                    channels.Add(new WarehouseChannel("捷运", "捷运"));

                    return channels;
                }
                else
                {
                    throw new Exception("麻烦填写授权信息");
                }
            }
            catch (Exception e)
            {

                throw e;
            }

        }

        /// <summary>
        /// 匹配物流方式
        /// </summary>
        public void MappingWays()
        {

            // LogisticsHelper maps each distinct old shipping way of the source orders onto one of
            // the current channel names. When it returns null, no order's channel changes.
            var ways = new LogisticsHelper().Mapping(ShopType, Helper.Company, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), OrderChannels.Select(c => c.Name).ToArray(), true);
            if (ways != null)
                foreach (var item in Orders)
                {
                    // Each order looks up its own old shipping way in ways, and the mapped name
                    // must match a channel in the current OrderChannels, otherwise First throws.
                    // Example: if ways maps "A" to "德国专线", every order whose old way is "A" gets
                    // that channel.
                    var way = this.OrderChannels.First(p => p.Name == ways[item.Source.OldLogistics.ShippingWay]);
                    item.OrderChannel = way;
                }

        }

        /// <summary>
        /// 匹配仓库
        /// </summary>
        public void MappingWarehouseWays()
        {
            // Reuses the shipping-way mapper with the single fixed key "选择仓库", so LogisticsHelper
            // can map that key onto one of the warehouse names.
            var ways = new LogisticsHelper().Mapping(ShopType, Helper.Company, new string[] { "选择仓库" }, WarehouseChannels.Select(c => c.WarehouseName).ToArray(), true);
            if (ways != null)
                this.Warehousechannel = WarehouseChannels.FirstOrDefault(p => p.WarehouseName == ways["选择仓库"]);
        }

        /// <summary>
        ///  线程回调
        /// </summary>
        /// <param name="result"></param>
        private void GetWareHousesCallback(ThreadProxyCallbackResult result)
        {
            // The wait state is cleared before the error check, so a failure does not leave the
            // busy indicator on. After an error the channel load is never started.
            IsWaiting = false;
            WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            var list = result.Result as List<WarehouseChannel>;
            this.WarehouseChannels = new ObservableCollection<WarehouseChannel>(list);

            // The warehouse is picked before channels are requested, so GetCallback can filter by
            // it straight away.
            MappingWarehouseWays();

            // The second load runs only after a successful warehouse load, and it sets its own
            // wait message.
            IsWaiting = true;
            WaitMessage = "正在获取渠道.....";
            ThreadProxy.Execute(LogisticsChannels, GetCallback);
        }

        /// <summary>
        /// 线程回调
        /// </summary>
        /// <param name="result"></param>
        private void GetCallback(ThreadProxyCallbackResult result)
        {
            IsWaiting = false;
            WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            var list = result.Result as List<Channel>;
            // Both properties first share one collection. When a warehouse is selected,
            // OrderChannels is replaced by a filtered copy while OrderChannelsT keeps every
            // channel.
            this.OrderChannels = this.OrderChannelsT = new ObservableCollection<Channel>(list);
            if (Warehousechannel != null)
            {
                //渠道筛选
                OrderChannels = new ObservableCollection<Channel>(list.Where(o => o.WarehouseId == Warehousechannel.WarehouseId));
            }
            // With no warehouse selected, mapping runs against the full channel list.
            MappingWays();
        }


        /// <summary>
        /// 线程方法，获取浙江e速宝服务
        /// </summary>
        /// <returns></returns>
        private List<Channel> LogisticsChannels()
        {
            try
            {
                if (Helper.ValidationLogin())
                {
                    var channels = new List<Channel>();

                    // The first value is the name used by MappingWays and stored on the result.
                    // The second is the code sent as logistics. The third repeats a warehouse id
                    // from AccessToLogisticsChannels, for example six channels under BZ and one
                    // under 捷运.
                    channels.Add(new Channel("德国专线", "ZJ_DE", "BZ"));
                    channels.Add(new Channel("美国专线", "ZJ_US", "BZ"));
                    channels.Add(new Channel("法国专线", "ZJ_FR", "BZ"));
                    channels.Add(new Channel("英国专线", "ZJ_GB", "BZ"));
                    channels.Add(new Channel("巴西专线", "ZJ_BR", "BZ"));
                    channels.Add(new Channel("加拿大专线", "ZJ_CA", "BZ"));
                    channels.Add(new Channel("特惠带电", "ZJ_ZX", "TH"));
                    channels.Add(new Channel("特惠普货", "ZJ_PH", "TH"));
                    channels.Add(new Channel("海运专线", "ZJ_XR", "HY"));
                    channels.Add(new Channel("优先专线", "ZJ_RS", "YX"));
                    channels.Add(new Channel("经济专线", "ZJ_SL", "JJ"));
                    channels.Add(new Channel("快速带电", "ZJ_KS_PH", "KS"));
                    channels.Add(new Channel("快速普货", "ZJ_KS_ZX", "KS"));
                    channels.Add(new Channel("浙江e速宝优先普货-D专线", "ZJ-YXP", "ZJ01"));
                    channels.Add(new Channel("浙江e速宝优先普货-H专线", "ZJ-YXPH", "ZJ01"));
                    channels.Add(new Channel("浙江e速宝优先普货1-H专线", "ZJ-YXPH1", "ZJ01"));
                    channels.Add(new Channel("浙江e速宝优先普货-R专线", "ZJ-YXPR", "ZJ01"));
                    channels.Add(new Channel("浙江e速宝优先普货-C专线", "ZJ-YXPC", "ZJ01"));
                    channels.Add(new Channel("浙江e速宝优先普货-Z专线", "ZJ-YXPZ", "ZJ01"));
                    channels.Add(new Channel("浙江e速宝优先普货-Y专线", "ZJ-YXPY", "ZJ01"));
                    channels.Add(new Channel("浙江e速宝优先普货-L专线", "ZJ-YXPL", "ZJ01"));
                    channels.Add(new Channel("浙江e速宝优先特货-D专线", "ZJ-YXT", "ZJ02"));
                    channels.Add(new Channel("浙江e速宝优先特货-C专线", "ZJ-YXTC", "ZJ02"));
                    channels.Add(new Channel("浙江e速宝优先特货-Y专线", "ZJ-YXTY", "ZJ02"));
                    channels.Add(new Channel("浙江e速宝经济普货-D专线", "ZJ-JJP", "ZJ03"));
                    channels.Add(new Channel("浙江e速宝经济普货1-D专线", "ZJ-JJP1", "ZJ03"));
                    channels.Add(new Channel("浙江e速宝经济普货-C专线", "ZJ-JJPC", "ZJ03"));
                    channels.Add(new Channel("浙江e速宝经济普货-Y专线", "ZJ-JJPY", "ZJ03"));
                    channels.Add(new Channel("浙江e速宝经济普货1-Y专线", "ZJ-JJPY1", "ZJ03"));
                    channels.Add(new Channel("浙江e速宝经济普货2-Y专线", "ZJ-JJPY2", "ZJ03"));
                    channels.Add(new Channel("浙江e速宝经济普货-L专线", "ZJ-JJPL", "ZJ03"));
                    channels.Add(new Channel("浙江e速宝经济特货-D专线", "ZJ-JJT", "ZJ04"));
                    channels.Add(new Channel("浙江e速宝经济特货1-D专线", "ZJ-JJT1", "ZJ04"));
                    channels.Add(new Channel("浙江e速宝经济特货-Y专线", "ZJ-JJTY", "ZJ04"));
                    channels.Add(new Channel("浙江e速宝特惠普货-D专线", "ZJ-THP", "ZJ05"));
                    channels.Add(new Channel("浙江e速宝特惠普货-C专线", "ZJ-THPC", "ZJ05"));
                    channels.Add(new Channel("浙江e速宝特惠普货-Z专线", "ZJ-THPZ", "ZJ05"));
                    channels.Add(new Channel("浙江e速宝特惠普货-J专线", "ZJ-THPJ", "ZJ05"));
                    channels.Add(new Channel("浙江e速宝特惠特货-D专线", "ZJ-THT", "ZJ06"));
                    channels.Add(new Channel("浙江e速宝特惠特货1-D专线", "ZJ-THT1", "ZJ06"));
                    channels.Add(new Channel("浙江e速宝特惠特货-X专线", "ZJ-THTX", "ZJ06"));
                    channels.Add(new Channel("浙江e速宝特惠特货-J专线", "ZJ-THTJ", "ZJ06"));
                    channels.Add(new Channel("美国海运快船小包", "ZJ_HY", "捷运"));



                    return channels;
                }
                else
                {
                    throw new Exception("麻烦填写授权信息");
                }
            }
            catch (Exception e)
            {

                throw e;
            }

        }

        /// <summary>
        /// Wraps one submit in the busy flag; the network call runs on the calling thread.
        /// </summary>
        internal bool Submit(Order order)
        {
            IsWaiting = true;
            var v = submit(order);
            IsWaiting = false;
            return v;
        }

        /// <summary>
        /// Returns true only for an order not yet submitted that the service accepted. Orders
        /// already submitted return false with no request and keep their ErrorMessage. Validation
        /// errors, a null token, and service or network failures are all written to
        /// order.ErrorMessage.
        /// </summary>
        private bool submit(Order order)
        {
            if (order.IsSubmitted == false)
            {
                // order.Error is the order's own validation text; any non-blank value blocks the
                // request and is copied to ErrorMessage.
                var error = order.Error;
                if (string.IsNullOrWhiteSpace(error))
                {
                    // A null token stops the request with the account error message; otherwise the
                    // token is sent as accessKey.
                    var token = Helper.GetToken();
                    if (token != null)
                    {

                        var json = JsonDatas(order, token);

                        if (json != null)
                            try
                            {
                                string s = string.Empty;
                                using (NewWebClient webClient = new NewWebClient(10000))
                                {
                                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";

                                    // Posts to api/rto-do under the sub-URI, while label queries
                                    // in SYBERIXLogistics use default/api/rto-do.
                                    s = System.Text.Encoding.UTF8.GetString(webClient.UploadData(string.Format("{0}api/rto-do", Helper.GetSubUri()), "post", System.Text.Encoding.UTF8.GetBytes(json)));

                                }
                                var response = JObject.Parse(s);
                                // A ret of "0" means the order was accepted; other values carry
                                // msg and an optional err_arr.
                                if (response["ret"].Value<string>().ToString() == "0")
                                {
                                    // The price total adds ProductPrice once per product line
                                    // without multiplying by quantity; the weight is multiplied
                                    // by quantity, as in the total_weight sent in JsonDatas.
                                    var freight = (double?)0;
                                    var weight = (double?)0;
                                    foreach (var item in order.ContainProduct)
                                    {
                                        freight = freight + item.ProductPrice;
                                        weight = weight + item.ProductWeight * item.ProductQuantity;
                                    }
                                    // The reply's data field is stored as PostAccountId. That is
                                    // the identifier SYBERIXLogistics later sends for label lookup
                                    // and printing.
                                    var PostAccountId = response["data"].Value<string>();

                                    // The new LogisticsResult2 replaces Source.NewLogistics. It
                                    // holds the chosen channel's name, the summed price and
                                    // weight, and the service id.
                                    order.Source.NewLogistics = new LogisticsResult2(null, order.OrderChannel.Name, freight, weight, PostAccountId, null, null, null);
                                    // Once IsSubmitted is set, later submits of this order return
                                    // false without sending anything.
                                    order.IsSubmitted = true;
                                    order.ErrorMessage = string.Empty;
                                    return true;
                                }
                                else
                                {
                                    var msg = string.Empty;
                                    // Value<JArray> yields null when err_arr is absent, and then
                                    // only msg is shown. Entries are joined with no separator, so
                                    // msg "fail" with err_arr ["a","b"] becomes "fail:ab".
                                    var errors = response.Value<JArray>("err_arr");
                                    if (errors != null)
                                        foreach (var item in errors)
                                        {
                                            msg = msg + item?.ToString();
                                        }
                                    order.ErrorMessage = string.Format("{0}:{1}", response["msg"].Value<string>(), msg);
                                }
                            }
                            catch (Exception e)
                            {

                                // Network, HTTP and parse failures are kept on the order instead
                                // of propagating, so a batch continues with the next order.
                                order.ErrorMessage = e.Message;
                            }
                    }
                    else
                    {
                        order.ErrorMessage = "账号错误";
                    }
                }
                else
                {
                    order.ErrorMessage = error;
                }
            }
            return false;
        }



        public string JsonDatas(Order order, string token)
        {
            // Reads Warehousechannel, OrderChannel, Battery, Isinsurance and address with no null
            // checks. A warehouse, channel, battery and insurance choice, plus a loaded sender
            // address, must all exist before submitting.
            string[] company = LogisticsClientHelper.Read(Helper.Company);
            double quantity = 0;
            double sumWeight = 0;
            ArrayList orderProducts = new ArrayList();
            foreach (var item in order.ContainProduct)
            {
                // Totals sum weight times quantity and quantity over all product lines. Example:
                // lines of weight 0.5 with quantity 2 and 1.0 with quantity 1 give total_weight
                // 2.0 and total_count 3.
                sumWeight += item.ProductWeight * (double)item.ProductQuantity;
                quantity += (double)item.ProductQuantity;
                // Each line sends the per-item price and weight with its count; the line is not
                // multiplied out here.
                var p = new { merchant_code = item.MerchantCode, sku = item.ProductNameEn, desc = item.ProductNameCn, hs_code = item.ProductHsCode, unit_price = item.ProductPrice, unit_weight = item.ProductWeight, count = item.ProductQuantity, currency_code = item.ProductCurrency, country_of_origin = item.CountryOfOrigin };
                orderProducts.Add(p);
            }

            // The shipper block fills both address1 and address2 from ShippertAddress, and
            // mobile_phone from ShippertTelephone. Warehouse_id comes from the view model's
            // selection, not from the order.
            return JsonConvert.SerializeObject(new
            {
                taobao_user_nick = company[0],
                request_from = 1,
                type = "createZjSpecialLine",
                accessKey = token,
                info = new
                {
                    reference = order.OrderNumber,
                    warehouse_id = Warehousechannel.WarehouseId,
                    logistics = order.OrderChannel.Code,
                    taxno = order.Taxno,
                    battery = order.Battery.Name,
                    flag_insurance = order.Isinsurance.Name,
                    insurance_value = order.InsuranceValue,
                    country_code = order.RecipientCountryCode,
                    total_weight = sumWeight,
                    total_count = quantity,
                    length = order.Length,
                    width = order.Width,
                    height = order.Height,
                    remark_text = order.Remarks,
                    iossCode = order.IossCode
                },
                shipper = new
                {
                    name = address.ShippertName,
                    mobile_phone = address.ShippertTelephone,
                    country_code = address.ShippertCountryCode,
                    province = address.ShippertProvince,
                    city = address.ShippertCity,
                    postcode = address.ShippertPostCode,
                    address1 = address.ShippertAddress,
                    address2 = address.ShippertAddress,
                    email = address.ShippertEmail
                },
                recipient = new
                {
                    name = order.RecipientName,
                    mobile_phone = order.RecipientMobile,
                    post_code = order.RecipientPostCode,
                    city = order.RecipientCity,
                    province = order.RecipientProvince,
                    telephone = order.RecipientTelephone,
                    address1 = order.RecipientAddress1,
                    address2 = order.RecipientAddress2,
                    house_number = order.RecipientHouseNo
                },
                product = orderProducts
            });


        }


        /// <summary>
        /// 批量新增订单
        /// </summary>
        /// <param name="orders"></param>
        /// <returns></returns>
        internal bool Submit(Order[] orders)
        {
            // Submits every order in turn, even after failures. The return value is the result for
            // the last order only, and false for an empty array; each Order's IsSubmitted and
            // ErrorMessage hold its own outcome.
            bool q = false;
            IsWaiting = true;
            foreach (var o in orders)
            {
                q = submit(o);
            }
            IsWaiting = false;
            return q;
        }



        /// <summary>
        /// 表示发件人地址
        /// </summary>
        public SenderAddress address { get; private set; }

        /// <summary>
        /// 刷新地址信息
        /// </summary>
        public void RefreAddress()
        {
            // Always replaces address with a new SenderAddress, and address raises no change
            // notification. Views bound before a refresh therefore keep the old instance. With no
            // default sender, every field stays null, which fails the city, post code and country
            // checks.
            var entity = LogisticsClientHelper.GetDefaultAddresser();

            address = new SenderAddress();
            if (entity != null)
            {
                address.ShippertAddress = entity.Street;
                address.ShippertCity = entity.City;
                address.ShippertName = entity.Name;
                address.ShippertTelephone = entity.Tel;
                address.ShippertMobile = entity.Mobile;
                address.ShippertPostCode = entity.Zip;
                address.ShippertProvince = entity.Province;
                address.ShippertCountryCode = entity.Country;
                address.ShippertEmail = entity.Email;
            }
        }

        /// <summary>
        /// Setters raise PropertyChanged only when the value changes. IDataErrorInfo lets bound
        /// fields show the per-field messages from the indexer.
        /// </summary>
        public class SenderAddress : INotifyPropertyChanged, IDataErrorInfo
        {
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
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            private string _shipperName;
            /// <summary>
            /// 寄件人姓名
            /// </summary>
            public string ShippertName
            {
                get { return _shipperName; }
                set
                {
                    if (_shipperName != value)
                    {
                        _shipperName = value;
                        OnPropertyChanged("ShippertName");
                    }
                }
            }
            private string _shipperCompany;
            /// <summary>
            /// 寄件人公司
            /// </summary>
            public string ShippertCompany
            {
                get { return _shipperCompany; }
                set
                {
                    if (_shipperCompany != value)
                    {
                        _shipperCompany = value;
                        OnPropertyChanged("ShippertCompany");
                    }
                }
            }
            private string _shipperHouseNo;
            /// <summary>
            /// 寄件人门牌号
            /// </summary>
            public string ShippertHouseNo
            {
                get { return _shipperHouseNo; }
                set
                {
                    if (_shipperHouseNo != value)
                    {
                        _shipperHouseNo = value;
                        OnPropertyChanged("ShippertHouseNo");
                    }
                }
            }
            private string _shipperAddress;
            /// <summary>
            /// 寄件人地址
            /// </summary>
            public string ShippertAddress
            {
                get { return _shipperAddress; }
                set
                {
                    if (_shipperAddress != value)
                    {
                        _shipperAddress = value;
                        OnPropertyChanged("ShippertAddress");
                    }
                }
            }
            private string _shipperCity;
            /// <summary>
            /// 寄件人城市
            /// </summary>
            public string ShippertCity
            {
                get { return _shipperCity; }
                set
                {
                    if (_shipperCity != value)
                    {
                        _shipperCity = value;
                        OnPropertyChanged("ShippertCity");
                    }
                }
            }
            private string _shipperProvince;
            /// <summary>
            /// 寄件人省
            /// </summary>
            public string ShippertProvince
            {
                get { return _shipperProvince; }
                set
                {
                    if (_shipperProvince != value)
                    {
                        _shipperProvince = value;
                        OnPropertyChanged("ShippertProvince");
                    }
                }
            }
            private string _shipperPostCode;
            /// <summary>
            /// 寄件人邮编
            /// </summary>
            public string ShippertPostCode
            {
                get { return _shipperPostCode; }
                set
                {
                    if (_shipperPostCode != value)
                    {
                        _shipperPostCode = value;
                        OnPropertyChanged("ShippertPostCode");
                    }
                }
            }
            private string _shipperCountryCode;
            /// <summary>
            /// 寄件人国家
            /// </summary>
            public string ShippertCountryCode
            {
                get { return _shipperCountryCode; }
                set
                {
                    if (_shipperCountryCode != value)
                    {
                        _shipperCountryCode = value;
                        OnPropertyChanged("ShippertCountryCode");
                    }
                }
            }
            private string _shipperTelephone;
            /// <summary>
            /// 寄件人电话
            /// </summary>
            public string ShippertTelephone
            {
                get { return _shipperTelephone; }
                set
                {
                    if (_shipperTelephone != value)
                    {
                        _shipperTelephone = value;
                        OnPropertyChanged("ShippertTelephone");
                    }
                }
            }
            private string _shipperMobile;
            /// <summary>
            /// 寄件人手机
            /// </summary>
            public string ShippertMobile
            {
                get { return _shipperMobile; }
                set
                {
                    if (_shipperMobile != value)
                    {
                        _shipperMobile = value;
                        OnPropertyChanged("ShippertMobile");
                    }
                }
            }
            private string _shipperEmail;
            /// <summary>
            /// 寄件人邮箱
            /// </summary>
            public string ShippertEmail
            {
                get { return _shipperEmail; }
                set
                {
                    if (_shipperEmail != value)
                    {
                        _shipperEmail = value;
                        OnPropertyChanged("ShippertEmail");
                    }
                }
            }


            /// <summary>
            /// Joins the messages of eight checked fields with newlines and skips blank ones, so an
            /// empty string means valid. ShippertCompany, ShippertHouseNo and ShippertEmail are
            /// never checked.
            /// </summary>
            public string Error
            {
                get
                {
                    var list = new List<string>();
                    #region Check
                    list.Add(this["ShippertName"]);
                    list.Add(this["ShippertProvince"]);
                    list.Add(this["ShippertCity"]);
                    list.Add(this["ShippertAddress"]);
                    list.Add(this["ShippertTelephone"]);
                    list.Add(this["ShippertMobile"]);
                    list.Add(this["ShippertPostCode"]);
                    list.Add(this["ShippertCountryCode"]);
                    #endregion
                    return string.Join(Environment.NewLine, list.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }
            public string this[string columnName]
            {
                get
                {
                    // Only city, post code and country code are required; the other fields may be
                    // blank and are only length-limited. Unknown column names return an empty
                    // string.
                    switch (columnName)
                    {
                        case "ShippertName":
                            if (!string.IsNullOrWhiteSpace(ShippertName) && ShippertName.Length > 32)
                                return "寄件人名称不能超过32个字符";
                            break;

                        case "ShippertProvince":
                            if (!string.IsNullOrWhiteSpace(ShippertProvince) && ShippertProvince.Length > 64)
                                return "寄件人省份不能超过64个字符";

                            break;

                        case "ShippertCity":
                            if (string.IsNullOrWhiteSpace(ShippertCity))
                                return "城市不能为空";
                            else if (ShippertCity.Length > 64)
                                return "寄件人城市不能超过64个字符";
                            break;

                        case "ShippertAddress":
                            if (!string.IsNullOrWhiteSpace(ShippertAddress) && ShippertAddress.Length > 512)
                                return "寄件人街道地址不能超过512个字符";
                            break;

                        case "ShippertTelephone":
                            if (!string.IsNullOrWhiteSpace(ShippertTelephone) && ShippertTelephone.Length > 64)
                                return "寄件人电话不能超过64个字符";
                            break;

                        case "ShippertMobile":
                            if (!string.IsNullOrWhiteSpace(ShippertMobile) && ShippertMobile.Length > 64)
                                return "寄件人手机不能超过64个字符";
                            break;

                        case "ShippertPostCode":
                            if (string.IsNullOrWhiteSpace(ShippertPostCode))
                                return "寄件人邮编不能为空";
                            else if (ShippertPostCode.Length > 32)
                                return "寄件人邮编不能超过32个字符";
                            break;

                        case "ShippertCountryCode":
                            // Example: "DE" passes and "DEU" fails with the two-character message.
                            // Only the length is checked, not whether the code exists.
                            if (string.IsNullOrWhiteSpace(ShippertCountryCode))
                                return "国家编码不能为空";
                            else if (ShippertCountryCode.Length > 2)
                                return "国家编码不能超过2个字符";
                            break;
                    }
                    return string.Empty;
                }
            }
        }


    }
}
