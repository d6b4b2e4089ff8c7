/*
 * Drives a window that books shipping orders with the logistics service for a batch of shop
 * orders. The constructor wraps each LogisticsOrder2 in an Order and hooks the window's Loaded
 * event. That event fetches the service's channel list on a ThreadProxy worker, and GetCallback
 * then publishes the list and maps each order's old shipping way to a channel. Submitting checks
 * the order's own validation, serializes it with the sender address, signs the request with a
 * token and timestamp, and posts it. On success the returned reference number is written back to
 * the source order. RefreAddress must run before any submit, because JsonDatas reads address,
 * which is only assigned there.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;

namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// IsWaiting and WaitMessage form the busy state the window binds to. They are set around
    /// channel loading and order submission.
    /// </summary>
    public class ViewModels : INotifyPropertyChanged
    {
        private bool _isWaiting;
        private string _waitMessage;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                // The event is raised only when the value really changes, so setting the same
                // value again does not notify bindings.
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
        /// The event uses a private delegate field with explicit add and remove accessors. The
        /// field: target puts NonSerialized on that backing field, which keeps subscribers out of
        /// binary serialization.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        /// <summary>
        /// The null check covers the case where nothing is subscribed. Handlers run synchronously
        /// on whichever thread sets the property.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region 发货地址
        /// <summary>
        /// Sender address edited in the window. IDataErrorInfo lets bindings ask the indexer for a
        /// message per property, and Error joins all of those messages.
        /// </summary>
        public class SenderAddress : INotifyPropertyChanged, IDataErrorInfo
        {
            [field: NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    _propertyChanged += value;
                }
                remove
                {
                    _propertyChanged -= value;
                }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            /// <summary>
            /// 发件人名称
            /// </summary>
            private string _shipperName;
            /// <summary>
            /// The public names are spelled with "Shippert" while the backing fields use "shipper".
            /// Bindings, OnPropertyChanged and the validation indexer all key on the public
            /// spelling, so a renamed property must change those strings too.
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
            /// <summary>
            /// 发件人公司
            /// </summary>
            private string _shipperCompany;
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
            /// <summary>
            /// 发件人地址第3行(通常是门牌号)
            /// </summary>
            private string _shipperHouseNo;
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
            /// <summary>
            /// 发件人地址(街道地址)
            /// </summary>
            private string _shipperAddress;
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
            /// <summary>
            /// 发件人城市
            /// </summary>
            private string _shipperCity;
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
            /// <summary>
            /// 州/省
            /// </summary>
            private string _shipperProvince;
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
            /// <summary>
            /// 发件人邮编
            /// </summary>
            private string _shipperPostCode;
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
            /// <summary>
            /// 国家
            /// </summary>
            private string _shipperCountryCode;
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
            /// <summary>
            /// 发件人电话
            /// </summary>
            private string _shipperTelephone;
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
            /// <summary>
            /// 发件人手机
            /// </summary>
            private string _shipperMobile;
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
            /// <summary>
            /// 发件人电邮
            /// </summary>
            private string _shipperEmail;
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
            /// Collects the indexer's messages for eight properties and drops the blank ones. The
            /// rest are joined with newlines, so an empty result means valid. For example, an empty
            /// city together with the country "USA" yields two lines: the city-required message and
            /// the two-character limit.
            /// </summary>
            public string Error
            {
                get
                {
                    List<string> lst = new List<string>();
                    lst.Add(this["ShippertName"]);
                    lst.Add(this["ShippertProvince"]);
                    lst.Add(this["ShippertCity"]);
                    lst.Add(this["ShippertAddress"]);
                    lst.Add(this["ShippertTelephone"]);
                    lst.Add(this["ShippertMobile"]);
                    lst.Add(this["ShippertPostCode"]);
                    lst.Add(this["ShippertCountryCode"]);
                    return string.Join(Environment.NewLine, lst.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            /// <summary>
            /// Returns a message for the named property, or an empty string. Name, province,
            /// address, telephone and mobile are optional and only length-checked when they are not
            /// blank. City, postcode and country code are required.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "ShippertName":
                            if (!string.IsNullOrWhiteSpace(ShippertName))
                            {
                                if (ShippertName.Length > 32)
                                {
                                    return "寄件人名称不能超过32个字符";
                                }
                            }
                            break;
                        case "ShippertProvince":
                            if (!string.IsNullOrWhiteSpace(ShippertProvince))
                            {
                                if (ShippertProvince.Length > 64)
                                {
                                    return "寄件人省份不能超过64个字符";
                                }
                            }
                            break;
                        case "ShippertCity":
                            // Whitespace-only input counts as empty, so "  " fails with the
                            // required message rather than passing the length check.
                            if (string.IsNullOrWhiteSpace(ShippertCity))
                            {
                                return "城市不能为空";
                            }
                            else
                            {
                                if (ShippertCity.Length > 64)
                                {
                                    return "寄件人城市不能超过64个字符";
                                }
                            }
                            break;
                        case "ShippertAddress":
                            if (!string.IsNullOrWhiteSpace(ShippertAddress))
                            {
                                if (ShippertAddress.Length > 512)
                                {
                                    return "寄件人街道地址不能超过512个字符";
                                }
                            }
                            break;
                        case "ShippertTelephone":
                            if (!string.IsNullOrWhiteSpace(ShippertTelephone))
                            {
                                if (ShippertTelephone.Length > 64)
                                {
                                    return "寄件人电话不能超过64个字符";
                                }
                            }
                            break;
                        case "ShippertMobile":
                            if (!string.IsNullOrWhiteSpace(ShippertMobile))
                            {
                                if (ShippertMobile.Length > 64)
                                {
                                    return "寄件人手机不能超过64个字符";
                                }
                            }
                            break;
                        case "ShippertPostCode":
                            if (string.IsNullOrWhiteSpace(ShippertPostCode))
                            {
                                return "寄件人邮编不能为空";
                            }
                            else
                            {
                                if (ShippertPostCode.Length > 32)
                                {
                                    return "寄件人邮编不能超过32个字符";
                                }
                            }
                            break;
                        case "ShippertCountryCode":
                            if (string.IsNullOrWhiteSpace(ShippertCountryCode))
                            {
                                return "国家编码不能为空";
                            }
                            // Only length is checked: "US" and even "U" pass, while "USA" fails.
                            if (ShippertCountryCode.Length > 2)
                            {
                                return "国家编码不能超过2个字符";
                            }
                            break;
                    }
                    // An empty string means no error, which is also the result for any column name
                    // not listed above.
                    return string.Empty;
                }
            }
        }
        #endregion

        // Kept as an object, so that the model loads where the window's library does not.
        private object createOrder;
        /// <summary>
        /// The original orders, kept so that MappingWays can read each one's
        /// OldLogistics.ShippingWay. Each Order in Orders wraps one of them.
        /// </summary>
        private ReadOnlyCollection<LogisticsOrder2> Source;
        private ShopType ShopType;
        /// <summary>
        /// 默认地址
        /// </summary>
        public SenderAddress address { get; private set; }

        /// <summary>
        /// Holds one Order per input record, in input order.
        /// </summary>
        public ObservableCollection<Order> Orders { get; private set; }
        /// <summary>
        /// A null datas throws in the foreach. An empty datas leaves Orders empty and SelectedItem
        /// null.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.Source = datas;
            this.createOrder = createOrder;
            this.ShopType = type;
            var source = new List<Order>();
            foreach (var o in datas)
            {
                source.Add(new Order(o));
            }
            this.Orders = new ObservableCollection<Order>(source);
            // Channel loading is deferred until the window has loaded, so the wait indicator can
            // show while the request runs.
            createOrder.Loaded += createOrder_Loaded;
            this.SelectedItem = Orders.FirstOrDefault();
        }

        /// <summary>
        /// 选中的订单
        /// </summary>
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
        /// <summary>
        /// Filled from Country2Collection.Current on first read and cached after that.
        /// </summary>
        private IList<Country2> _countrys;
        /// <summary>
        /// 国家列表
        /// </summary>
        public IList<Country2> Countrys
        {
            get
            {
                if (_countrys == null)
                {
                    _countrys = Country2Collection.Current;
                }
                return _countrys;
            }
        }
        private ObservableCollection<Channel> _orderChannels;
        /// <summary>
        /// 物流渠道
        /// </summary>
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
        /// GetCallback assigns the same collection instance to both OrderChannels and
        /// OrderChannelsT, so changing the contents through one shows through the other.
        /// </summary>
        private ObservableCollection<Channel> _orderChannelsT;
        /// <summary>
        /// 物流渠道
        /// </summary>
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

        /// <summary>
        /// Taken from Order.ContentIndicators on first read and cached after that.
        /// </summary>
        List<Channel> contentIndicators;
        /// <summary>
        /// 申报类型
        /// </summary>
        public List<Channel> ContentIndicators
        {
            get
            {
                if (contentIndicators == null)
                {
                    contentIndicators = Order.ContentIndicators;
                }
                return contentIndicators;
            }
        }

        /// <summary>
        /// Taken from Order.Ccpayments on first read and cached after that.
        /// </summary>
        List<Channel> ccpayments;
        /// <summary>
        /// 付款方式
        /// </summary>
        public List<Channel> Ccpayments
        {
            get
            {
                if (ccpayments == null)
                {
                    ccpayments = Order.Ccpayments;
                }
                return ccpayments;
            }
        }

        /// <summary>
        /// Runs LogisticsChannels through ThreadProxy and hands the outcome to GetCallback.
        /// LogisticsChannels also clears the busy state in its finally block, and GetCallback
        /// clears it again.
        /// </summary>
        private void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsWaiting = true;
            this.WaitMessage = "正在加载渠道......";
            ThreadProxy.Execute<List<Channel>>(LogisticsChannels, GetCallback, null);
        }
        /// <summary>
        /// 映射物流渠道
        /// </summary>
        public void MappingWays()
        {
            //映射物渠道
            var resulthescode = new LogisticsHelper().Mapping(ShopType, Helper.Company, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), OrderChannels.Select(c => c.Name).ToArray(), true);
            // Mapping receives the distinct old shipping ways and the names of the loaded
            // channels, and each result is looked up by an order's old way to get a channel name.
            // OrderChannels must already be set, as GetCallback does before calling this. First
            // throws if the mapped name matches no loaded channel.
            if (resulthescode != null)
            {
                foreach (var order in Orders)
                {
                    order.OrderChannel = OrderChannels.First(p => p.Name == resulthescode[order.Source.OldLogistics.ShippingWay]);
                }
            }
        }
        /// <summary>
        /// On error only the message is shown and OrderChannels keeps its previous value. On
        /// success the channels are published before MappingWays runs, because mapping reads them.
        /// </summary>
        private void GetCallback(ThreadProxyCallbackResult callbackResult)
        {
            this.IsWaiting = false;
            this.WaitMessage = string.Empty;
            if (callbackResult.HasError)
            {
                MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
            }
            else
            {
                var result = callbackResult.Result as List<Channel>;
                this.OrderChannels = this.OrderChannelsT = new ObservableCollection<Channel>(result);
                MappingWays();
            }
        }
        /// <summary>
        /// Runs as the ThreadProxy job: it returns the channel list or throws, and the thrown
        /// message reaches GetCallback. The stored credentials are used by position. Elements 0 and
        /// 1 go to GetToten, element 1 also keys the signature, and element 2 is the coid sent in
        /// both the signed fields and the query string.
        /// </summary>
        private List<Channel> LogisticsChannels()
        {
            IsWaiting = true;
            WaitMessage = Lang.LoadingShippingWays;
            try
            {
                if (Helper.ValidationLogin())
                {
                    String[] l2 = LogisticsClientHelper.Read(Helper.Company);
                    string[] get = Helper.GetToten(l2[0], l2[1]);
                    String Totens = get[1];
                    string shakeTimestamp = Helper.GetTimeStamp();
                    // The header carries the token returned by camouflageToken, while the signed
                    // dictionary holds the raw token. Both use the same timestamp, so it is read
                    // once and reused.
                    string token = Helper.camouflageToken(shakeTimestamp, Totens);
                    Dictionary<String, String> dic = new Dictionary<string, string>();
                    dic.Add("coid", l2[2]);
                    dic.Add("nonce", "slnkda");
                    dic.Add("timestamp", shakeTimestamp);
                    dic.Add("token", Totens);
                    dic.Add("version", "1.0");
                    // The signature covers coid, nonce, timestamp, token and version. Any value in
                    // the request that differs from these breaks the match.
                    String sign = Helper.genSign(dic, l2[1]);
                    String results = string.Empty;
                    using (NewWebClient wc = new NewWebClient(10000))
                    {
                        wc.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                        wc.Headers["token"] = token;
                        wc.Headers["sign"] = sign;
                        wc.Headers["version"] = "1.0";
                        results = Encoding.UTF8.GetString(wc.DownloadData(string.Format("{0}/order/getProductList?coid={1}", Helper.GetSubUri(), l2[2])));
                    }
                    JObject createorder = JObject.Parse(results);
                    List<Channel> chs = new List<Channel>();
                    // Success is signalled only by result_code equal to the string "0". Any other
                    // code is turned into a generic failure message.
                    if (createorder["result_code"].Value<String>().Equals("0"))
                    {

                        foreach (var c in createorder["body"].Value<JArray>())
                        {
                            // hubInId is optional in each entry, and a channel without it gets a
                            // null code.
                            chs.Add(new Channel(c["name"].Value<String>(), c["hubInId"] == null ? null : c["hubInId"].Value<String>()));
                        }
                        return chs;
                    }
                    else
                    {
                        throw new Exception("请求失败，请联系客服");
                    }
                }
                else
                {
                    throw new Exception("请填写授权信息");
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception, which is all that
                // GetCallback displays.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and failure alike, so the wait overlay is cleared even when the
                // request throws.
                IsWaiting = false;
                WaitMessage = string.Empty;
            }
        }
        #region 物流下单
        /// <summary>
        /// Serializes a single-property object; for example, cid "A1" gives {"cid":"A1"}.
        /// </summary>
        public string JsonData(string cid)
        {
            var model = new
            {
                cid = cid
            };
            return JsonConvert.SerializeObject(model);
        }
        #region  单个订单下单
        /// <param name="order">转换后的订单类</param>
        private bool submit(Order order)
        {
            // Already-submitted orders are skipped and return false, so submitting the batch again
            // does not book them twice.
            if (!order.IsSubmitted)
            {
                var error = order.Error;
                if (string.IsNullOrWhiteSpace(error))
                {
                    // Authentication mirrors LogisticsChannels, except that the signed field is
                    // body1, the order JSON, instead of coid.
                    String[] l2 = LogisticsClientHelper.Read(Helper.Company);
                    string[] get = Helper.GetToten(l2[0], l2[1]);
                    String Toten = get[1];
                    string body2 = JsonDatas(order);
                    string shakeTimestamp = Helper.GetTimeStamp();
                    string token = Helper.camouflageToken(shakeTimestamp, Toten);
                    Dictionary<String, String> dic = new Dictionary<string, string>();
                    dic.Add("body1", body2);
                    dic.Add("nonce", "slnkda");
                    dic.Add("timestamp", shakeTimestamp);
                    dic.Add("token", Toten);
                    dic.Add("version", "1.0");
                    String sign = Helper.genSign(dic, l2[1]);
                    if (body2 != null)
                    {
                        try
                        {
                            string results = string.Empty;
                            using (NewWebClient wc = new NewWebClient(10000))
                            {
                                wc.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                                wc.Headers["token"] = token;
                                wc.Headers["sign"] = sign;
                                wc.Headers["version"] = "1.0";
                                // The JSON is URL-encoded for the form body body1=..., while the
                                // signature was computed over the unencoded text.
                                results = Encoding.UTF8.GetString(wc.UploadData(string.Format("{0}/order/createOrder", Helper.GetSubUri()), Encoding.UTF8.GetBytes(string.Format("body1={0}", System.Net.WebUtility.UrlEncode(body2)))));
                            }
                            JObject createorder = JObject.Parse(results);
                            // 反序列化jSON字符串
                            if (createorder["result_code"].Value<String>().Equals("0"))
                            {
                                // On success the body is an object with the fields refno and
                                // orderId.
                                JObject responseBody = createorder["body"].Value<JObject>();
                                #region 更新客户的物流单号
                                // These are nullable, so one null price or weight makes the whole
                                // sum null. As in JsonDatas, each line is multiplied by its
                                // quantity. For example, one line priced 5 with a quantity of 3
                                // adds 15.
                                double? pc = 0;
                                double? pw = 0;
                                foreach (var o in order.ContainProduct)
                                {
                                    pc += o.ProductPrice * o.ProductQuantity;
                                    pw += o.ProductWeight * o.ProductQuantity;
                                }
                                // The returned refno becomes the tracking number and orderId is
                                // kept in extendedField1. The shippingFee slot receives pc, the
                                // goods total computed above.
                                var referenceNo = responseBody["refno"].Value<String>();
                                var orderId = responseBody["orderId"].Value<String>();
                                order.Source.NewLogistics = new LogisticsResult2(
                                     trackingNumber: referenceNo,
                                     shippingMethod: order.OrderChannel.Name,
                                     shippingFee: pc,
                                     weight: pw,
                                     extendedField1: orderId,
                                     extendedField2: null,
                                     extendedField3: null,
                                     remarks: null
                                );
                                #endregion
                                // Setting IsSubmitted makes later submit calls skip this order.
                                order.IsSubmitted = true;
                                order.ErrorMessage = string.Empty;
                                return true;
                            }
                            else
                            {
                                // A rejected request leaves IsSubmitted false and stores
                                // "body:message", so the order can be corrected and sent again.
                                order.ErrorMessage = string.Format("{0}:{1}", createorder["body"].Value<String>(), createorder["message"].Value<String>());
                            }
                        }
                        catch (Exception ex)
                        {
                            // Network and parsing errors inside this block become the order's
                            // message instead of escaping. The credential and JSON steps before
                            // the try are not covered.
                            order.ErrorMessage = ex.Message;
                        }
                    }
                }
                else
                {
                    // A validation failure is recorded without contacting the service.
                    order.ErrorMessage = error;
                }
            }
            return false;
        }
        #endregion
        #region 发送的数据格式转换成JSON
        /// <summary>
        /// The anonymous object's property names become the JSON keys expected by createOrder. The
        /// total weight is the sum of weight times quantity. For example, lines weighing 0.2 with a
        /// quantity of 3 and 0.5 with a quantity of 1 give a weig of 1.1.
        /// </summary>
        public string JsonDatas(Order order)
        {
            //物流公司
            var result_l = LogisticsClientHelper.Read(Helper.Company);
            //商品
            double cid = 0;
            double pid = 0;
            var arr_l = new System.Collections.ArrayList();
            foreach (var o in order.ContainProduct)
            {
                pid += o.ProductWeight * o.ProductQuantity;
                cid += o.ProductPrice * o.ProductQuantity;
                // Each invoice entry carries only these seven keys, with remark taken from the
                // allocation remark.
                var rpro = new
                {
                    descrName = o.ProductNameCn,
                    descrNameen = o.ProductNameEn,
                    qty = o.ProductQuantity,
                    price = o.ProductPrice,
                    hsCode = o.ProductHsCode,
                    sku = o.MerchantCode,
                    //采购商品备注
                    remark = o.AllocationRemark
                };
                arr_l.Add(rpro);
            }

            var orderRequest = new
            {
                platformType = "QQZS",
                referenceno = order.OrderNumber,
                refno = order.TrackingNumber,
                hubInCode = order.OrderChannel.Code,
                pcs = 1,
                weig = pid,
                remark = order.Remarks,

                reName = order.RecipientName,
                reTel = order.RecipientMobile,
                reTel2 = order.RecipientTelephone,
                reAddr = order.RecipientAddress1,
                reAddr2 = order.RecipientAddress2,
                reCountryCode = order.RecipientCountryCode,
                reState = order.RecipientProvince,
                reCity = order.RecipientCity,
                reZip = order.RecipientPostCode,
                reCode = order.TaxNo,
                decValueCur = order.Currency,
                invoice = arr_l,
                sdName = address.ShippertName,
                sdTel = address.ShippertTelephone,
                sdAddr = address.ShippertAddress,
                sdCountry = address.ShippertCountryCode,
                sdState = address.ShippertProvince,
                sdCity = address.ShippertCity,
                sdZip = address.ShippertPostCode,
                isReturnsign = order.ContentIndicator.Name,

                ccPayment = order.Ccpayment.Name,
                ccCharge = order.InsuranceValue,
                ccChargeCur = order.Currency
            };
            // Default serializer settings are used, so null properties are written as JSON null
            // rather than left out.
            return JsonConvert.SerializeObject(orderRequest);
        }
        #endregion

        internal bool Submit(Order order)
        {
            this.IsWaiting = true;
            var isok = submit(order);
            this.IsWaiting = false;
            return isok;
        }

        /// <summary>
        /// Orders are sent one by one, and the return value is the result of the last one only;
        /// each order's own IsSubmitted and ErrorMessage hold its outcome. An empty array returns
        /// false.
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            bool isok = false;
            IsWaiting = true;
            foreach (var order in orders)
            {
                isok = submit(order);
            }
            IsWaiting = false;
            return isok;
        }
        #endregion

        /// <summary>
        /// Replaces address with a new instance on every call. Without a default sender all fields
        /// stay null, and the indexer then reports city, postcode and country code as missing.
        /// </summary>
        public void RefreAddress()
        {
            var defaultA = LogisticsClientHelper.GetDefaultAddresser();
            address = new SenderAddress();
            if (defaultA != null)
            {
                address.ShippertAddress = defaultA.Street;
                address.ShippertCity = defaultA.City;
                address.ShippertName = defaultA.Name;
                address.ShippertTelephone = defaultA.Tel;
                address.ShippertMobile = defaultA.Mobile;
                address.ShippertPostCode = defaultA.Zip;
                address.ShippertProvince = defaultA.Province;
                // The stored country value goes into the country code, which validation limits to
                // two characters.
                address.ShippertCountryCode = defaultA.Country;
                address.ShippertEmail = defaultA.Email;
            }
        }
    }
}
