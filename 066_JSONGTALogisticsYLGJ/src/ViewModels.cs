/*
 * Backs the order-creation window for this carrier: it holds the orders to ship, the company's
 * logistics accounts, the carrier's channels and the sender address, and posts each order to the
 * carrier service. When the window passed to the constructor raises Loaded, the channel list is
 * fetched on a background thread using the selected account's token. The list is stored in both
 * OrderChannels and OrderChannelsT, and each order's old shipping way is mapped onto a channel.
 * Submit then turns one order at a time into a JSON body, posts it, and records the tracking code
 * or an error message on the order. SenderAddress holds the sender fields and their required-field
 * and length checks for data binding.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// Raises PropertyChanged for the wait flags, the accounts and the channel lists so bound
    /// controls refresh; Orders, the option lists and address raise nothing.
    /// </summary>
    public class ViewModels : INotifyPropertyChanged
    {
        #region ViewModel

        #region ViewModel

        /// <summary>
        /// IsWaiting and WaitMessage are set together around the channel fetch, while Submit
        /// changes only IsWaiting.
        /// </summary>
        private bool _isWaiting;
        /// <summary>
        /// 设置是否可编辑状态
        /// </summary>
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
        /// <summary>
        /// 正在读取 更改
        /// </summary>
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

        #endregion ViewModel

        /// <summary>
        /// The handler field is marked NonSerialized so a serializer skips subscribed delegates;
        /// the event's add and remove accessors combine handlers into this one field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion ViewModel

        /// <summary>
        /// 下单数据集合
        /// </summary>
        public ObservableCollection<Order> Orders { get; private set; }

        // Kept as an object, so that the model loads where the window's library does not.
        private object createOrder;
        private ReadOnlyCollection<LogisticsOrder2> Source;
        private ShopType ShopType;
        /// <summary>
        /// Orders wraps every LogisticsOrder2 in datas, in the same order, and Source keeps the
        /// original collection for MappingWays. Apart from the account list nothing is fetched
        /// here; the channel request waits for createOrder's Loaded event, so the view model must
        /// be built before the window loads.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            Source = datas;
            ShopType = type;
            //账户信息
            Accounts = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccounts(Helper.Company));
            // Account prefers the account marked IsDefault; without one it falls back to the first
            // account when IsEmptyAndGreaterThanZero holds.
            if (Accounts != null && Accounts.Count() > 0)
            {
                Account = Accounts.FirstOrDefault(t => t.IsDefault);
            }
            if (Account == null && Accounts.IsEmptyAndGreaterThanZero())
            {
                Account = Accounts.FirstOrDefault();
            }
            this.createOrder = createOrder;
            List<Order> list = new List<Order>();
            foreach (var logisticsOrder in datas)
            {
                list.Add(new Order(logisticsOrder));
            }
            Orders = new ObservableCollection<Order>(list);
            // The handler is attached here and never removed, so every Loaded event on the window
            // triggers another channel fetch.
            createOrder.Loaded += new RoutedEventHandler(createOrder_Loaded);
        }

        /// <summary>
        /// 计量单位
        /// </summary>
        public List<MyType> UnitsList
        {
            get
            {
                // Read from Order.Units once and then cached; later reads return the cached
                // reference, and a null result is read again on the next call. The goods-type,
                // battery and country lists below follow the same pattern.
                if (_units == null)
                    _units = Order.Units;
                return _units;
            }
        }
        private List<MyType> _units;
        /// <summary>
        /// 物品类型
        /// </summary>
        public List<MyType> GoodstypesList
        {
            get
            {
                if (_goodstypes == null)
                    _goodstypes = Order.Goodstypes;
                return _goodstypes;
            }
        }
        private List<MyType> _goodstypes;

        /// <summary>
        /// 是否含电池
        /// </summary>
        public List<MyType> ElectricsList
        {
            get
            {
                if (_electrics == null)
                    _electrics = Order.Electrics;
                return _electrics;
            }
        }
        private List<MyType> _electrics;

        /// <summary>
        /// 目的国
        /// </summary>
        public IList<Country2> Countrys
        {
            get
            {
                if (_countrys == null)
                    _countrys = Country2Collection.Current;
                return _countrys;
            }
        }
        private IList<Country2> _countrys;

        #region 账户信息

        /// <summary>
        /// 可用账户列表
        /// </summary>
        public ObservableCollection<LogisticsAccount> Accounts
        {
            get { return _accounts; }
            set
            {
                if (_accounts != value)
                {
                    _accounts = value;
                    OnPropertyChanged("Accounts");
                }
            }
        }
        private ObservableCollection<LogisticsAccount> _accounts;

        /// <summary>
        /// 当前选中账户
        /// </summary>
        public LogisticsAccount Account
        {
            get { return _account; }
            set
            {
                if (_account != value)
                {
                    _account = value;
                    OnPropertyChanged("Account");
                }
            }
        }
        private LogisticsAccount _account;

        /// <summary>
        /// 删除账户
        /// </summary>
        /// <param name="logisticsAccount"></param>
        /// <returns></returns>
        public LogisticsAccount Delete(LogisticsAccount logisticsAccount)
        {
            // Only the stored account is removed, by its SeqId; Accounts and Account are not
            // changed here, and the same object is returned to the caller.
            LogisticsClientHelper.DeleteAccount(logisticsAccount.SeqId);
            return logisticsAccount;
        }

        #endregion 账户信息

        #region 账户渠道

        /// <summary>
        /// GetCallback gives this and OrderChannelsT the same collection instance, so adding or
        /// removing an item through one shows in the other until either property is replaced.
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
        private ObservableCollection<Channel> _orderChannels;

        #endregion 账户渠道

        #region 模板渠道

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
        private ObservableCollection<Channel> _orderChannelsT;

        #endregion 模板渠道

        #region 下单过程

        //第一步获取运输产品
        private void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs LogisticsChannels on a worker thread; GetCallback receives its list or its
            // exception and clears the wait state.
            IsWaiting = true;
            WaitMessage = "正在获取渠道.....";
            ThreadProxy.Execute(LogisticsChannels, GetCallback);
        }

        //第三步去映射
        public void MappingWays()
        {
            // Sends the distinct old shipping ways of the source orders (for ways A, A, B only A
            // and B) and all channel names to the mapping helper; the returned dictionary is read
            // as shipping way to channel name.
            Dictionary<string, string> dicChannels = new LogisticsHelper().Mapping(ShopType, Helper.Company,
                Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(),
                OrderChannels.Select(c => c.Name).ToArray(), true);
            if (dicChannels != null)
            {
                foreach (var order in Orders)
                {
                    // Every order's shipping way must be a key of the dictionary and its value
                    // must name a channel in OrderChannels; a missing key throws
                    // KeyNotFoundException and an unknown name makes First throw
                    // InvalidOperationException.
                    order.OrderChannel = OrderChannels.First(p => p.Name == dicChannels[order.Source.OldLogistics.ShippingWay]);
                }
            }
        }

        //第二步页面获取渠道回调
        private void GetCallback(ThreadProxyCallbackResult result)
        {
            // The wait state is cleared before the error check, so a failed fetch leaves
            // OrderChannels as it was and skips the mapping.
            IsWaiting = false;
            WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // A result that is not a List<Channel> gives null here, and the collection constructor
            // then throws ArgumentNullException.
            List<Channel> list = result.Result as List<Channel>;
            // OrderChannels must be filled before MappingWays runs, because MappingWays reads
            // channel names from it.
            OrderChannels = OrderChannelsT = new ObservableCollection<Channel>(list);
            MappingWays();

        }
        /// <summary>
        /// 获取运输可用渠道的值
        /// </summary>
        /// <returns></returns>
        private List<Channel> LogisticsChannels()
        {
            try
            {
                // Helper.ValidationLogin decides whether to contact the service at all; when it
                // returns false, the fetch fails with a request for authorization details.
                if (Helper.ValidationLogin(this))
                {
                    var responseString = String.Empty;

                    using (var http = new NewWebClient(60 * 100))
                    {
                        http.Headers["Content-Type"] = "application/x-www-form-urlencoded; charset=UTF-8";
                        // The token is the selected Account's AccountPassword, so Account must be
                        // set before Loaded fires.
                        http.Headers["token"] = Account.AccountPassword;
                        responseString = System.Text.Encoding.UTF8.GetString(http.DownloadData(string.Format("{0}{1}", Helper.GetSubUri(), "getCustomerProducts")));
                    }
                    var dataobj = Newtonsoft.Json.Linq.JObject.Parse(responseString);
                    var ret = dataobj.Value<string>("success");
                    // Each productList item becomes a Channel made from productName and
                    // productCode, and a fixed "ASIANUNION" channel with an empty code is appended
                    // after them, so a successful response always yields at least one channel.
                    if (dataobj.Value<string>("success") == ("True"))
                    {
                        List<Channel> ChannelList = new List<Channel>();
                        var result = dataobj.Value<JArray>("productList");
                        foreach (var line in result)
                        {
                            ChannelList.Add(new Channel(line.Value<string>("productName"), line.Value<string>("productCode")));
                        }
                        ChannelList.Add(new Channel("ASIANUNION", ""));
                        return ChannelList;
                    }

                    // A response whose success field is not "True" throws the service's msg text,
                    // which GetCallback then shows.
                    throw new Exception(string.Format(@"{0}", dataobj.Value<string>("msg")));
                }
                else
                {
                    throw new Exception("麻烦填写授权信息");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //第四步下单过程
        internal bool Submit(Order order)
        {
            // Runs synchronously on the caller's thread; IsWaiting is reset only if submit returns
            // normally.
            IsWaiting = true;
            bool rt = submit(order);
            IsWaiting = false;
            return rt;
        }
        private bool submit(Order order)
        {
            // An order already marked IsSubmitted is skipped and reported as false, so
            // resubmitting a batch does not post it twice.
            if (!order.IsSubmitted)
            {
                var error = order.Error;
                // A non-blank order.Error is copied to ErrorMessage and nothing is sent.
                if (string.IsNullOrWhiteSpace(error))
                {
                    // JsonDatas runs before the try, so an exception while building the body
                    // reaches the caller instead of landing in ErrorMessage.
                    var data = JsonDatas(order);
                    try
                    {
                        var responseString = string.Empty;
                        using (var http = new NewWebClient(100 * 1000))
                        {
                            // The body is the one-element array from JsonDatas wrapped as
                            // {"orders":[...]}, posted as JSON with the account token.
                            http.Headers["Content-Type"] = "application/json;charset=UTF-8";
                            http.Headers["token"] = Account.AccountPassword;
                            responseString = System.Text.Encoding.UTF8.GetString(http.UploadData(string.Format("{0}{1}", Helper.GetSubUri(), "createOrder"), System.Text.Encoding.UTF8.GetBytes(string.Format("{0}{1}{2}", "{\"orders\":", data, "}"))));
                        }
                        // A missing success or msg key makes the indexer return null and the
                        // following call throw, and the catch turns that into ErrorMessage.
                        var json = JObject.Parse(responseString);
                        if (json["success"].Value<string>().Equals("True"))
                        {
                            // Only the first barCodeList entry is read, matching the single order
                            // sent; that entry's own success flag decides the outcome even when
                            // the request as a whole succeeded.
                            JObject barCodeEntry = (JObject)json.Value<JArray>("barCodeList")[0];

                            if (barCodeEntry.Value<string>("success") == "True")
                            {
                                double? ProductPrice = 0;
                                double? ProductWeight = 0;
                                // Price and weight are summed over the order's products for
                                // LogisticsResult2, so products priced 3 and 4.5 give 7.5; the
                                // four trailing arguments are passed as null.
                                foreach (OrderProduct p in order.ContainProduct)
                                {
                                    ProductPrice += p.ProductPrice;
                                    ProductWeight += p.ProductWeight;
                                }

                                var trackCode = barCodeEntry.Value<string>("trackCode");
                                var prodcutName = barCodeEntry.Value<string>("prodcutName");

                                order.Source.NewLogistics = new LogisticsResult2(trackCode, prodcutName, ProductPrice,ProductWeight, null, null, null, null);

                                // Marking the order submitted and clearing ErrorMessage is what
                                // makes later calls skip it.
                                order.IsSubmitted = true;
                                order.ErrorMessage = string.Empty;
                                return true;
                            }
                            else
                            {
                                order.ErrorMessage = barCodeEntry.Value<string>("msg");
                            }
                        }
                        else
                        {
                            order.ErrorMessage = json["msg"].Value<string>();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Network, parse and missing-field errors from the request all end here as
                        // the order's ErrorMessage and a false result.
                        order.ErrorMessage = ex.Message;
                    }
                }
                else
                {
                    order.ErrorMessage = error;
                }
            }
            return false;
        }
        /// <summary>
        /// 收件人电子邮件（目的国为俄罗斯时必填）
        /// </summary>
        private string GetRecieveEmail(Order order)
        {
            // Only orders to RU send an email, and every other country gets an empty string. For
            // RU, a missing email or mobile only shows a message: the email is still returned and
            // the order is still posted. A null email or mobile throws from Equals instead.
            if (order.RecipientCountryCode.Code.Equals("RU"))
            {
                if (order.RecipientEmail.Equals("") || order.RecipientMobile.Equals(""))
                {
                    MessageBoxHelper.ShowMessage("目的国为俄罗斯时,收件人电子邮件和手机必填");
                }
                return order.RecipientEmail;
            }
            return string.Empty;
        }
        /// <summary>
        /// 订单数据（传值）
        /// </summary>
        /// <returns></returns>
        public string JsonDatas(Order order)
        {
            // Builds a JSON array holding one object for this order, with one couponProductList
            // entry per product; a null HS code, remark or SKU becomes an empty string, and every
            // entry carries the order-level unit name.
            var list = new List<object>();

            double ordPrice = 0;
            double ordWeight = 0;

            var aList = new System.Collections.ArrayList();

            foreach (var p in order.ContainProduct)
            {
                
                // ordWeight feeds totalWight, so products weighing 0.2 and 0.3 give 0.5; weights
                // are added as given and are not multiplied by goodsQty.
                ordWeight += p.ProductWeight;
                ordPrice += p.ProductPrice;
                var timeLList = new
                {
                    customsCode = p.ProductHsCode == null ? string.Empty : p.ProductHsCode,
                    allocationRemark = p.AllocationRemark == null ? string.Empty : p.AllocationRemark,
                    goodsName = p.ProductNameCn,
                    goodsEnName = p.ProductNameEn,
                    goodsPriceTrue = p.ProductPrice,
                    goodsQty = p.ProductQuantity,
                    goodsSku = p.MerchantCode == null ? string.Empty : p.MerchantCode,
                    valuationUnit = order.Unit.Name
                };
                aList.Add(timeLList);

            }
            // receiverAddress joins both address lines with one space, so an empty second line
            // leaves a trailing space; Electric, Goodstype, RecipientCountryCode and OrderChannel
            // must all be set, or reading them throws.
            var dObj = new
            {
                isBattery = order.Electric.Name,
                productType = order.Goodstype.Name,
                receiverCountryCode = order.RecipientCountryCode.Code,
                customerOrderNum = order.OrderNumber,
                couponProductList = aList,
                customerProductCode = order.OrderChannel.Code,
                receiverAddress = order.RecipientAddress1 + " " + order.RecipientAddress2,
                receiverCity = order.RecipientCity,
                receiverEmail = GetRecieveEmail(order),
                receiverMobile = order.RecipientMobile,
                receiverName = order.RecipientName,
                receiverTelephone = order.RecipientTelephone,
                receiverProvince = order.RecipientProvince,
                receiverTaxCode = order.RecieveTaxCode,
                receiverZipCode = order.RecipientPostCode,
                totalWight = ordWeight
            };
            list.Add(dObj);
            return JsonConvert.SerializeObject(list);
        }

        /// <summary>
        /// Posts the orders one by one and returns only the last order's result: [ok, failed] gives
        /// false, [failed, ok] gives true, and an empty array gives false. Each order's own
        /// IsSubmitted and ErrorMessage hold its outcome.
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            bool ret = false;
            IsWaiting = true;
            foreach (var order in orders)
            {
                ret = submit(order);
            }
            IsWaiting = false;
            return ret;
        }
        #endregion 下单过程

        #region 寄件人地址

        public SenderAddress address { get; private set; }

        /// <summary>
        /// 刷新寄件人地址信息
        /// </summary>
        public void RefreAddress()
        {
            // Builds a new SenderAddress on each call; with no default addresser every field stays
            // null, and company and house number are never filled here. The address property
            // raises no PropertyChanged, so a binding to the old instance keeps showing that
            // instance.
            Addresser logisticsAddress = LogisticsClientHelper.GetDefaultAddresser();
            address = new SenderAddress();
            if (logisticsAddress != null)
            {
                address.ShippertAddress = logisticsAddress.Street;
                address.ShippertCity = logisticsAddress.City;
                address.ShippertName = logisticsAddress.Name;
                address.ShippertTelephone = logisticsAddress.Tel;
                address.ShippertMobile = logisticsAddress.Mobile;
                address.ShippertPostCode = logisticsAddress.Zip;
                address.ShippertProvince = logisticsAddress.Province;
                address.ShippertCountryCode = logisticsAddress.Country;
                address.ShippertEmail = logisticsAddress.Email;
            }
        }
        #endregion 寄件人地址
    }
    /// <summary>
    /// 寄件人地址
    /// </summary>
    public class SenderAddress : INotifyPropertyChanged, IDataErrorInfo
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each setter below raises PropertyChanged only when the value actually changes.
        /// </summary>
        private string _shipperName;
        /// <summary>
        /// 姓名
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
        /// 公司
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
        /// 门牌号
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
        /// 街道地址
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
        /// 城市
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
        /// 省/州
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
        /// 邮编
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
        /// 国家代码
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
        /// 固定电话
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
        /// 手机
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
        /// 电子邮件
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
        /// Joins the non-blank messages of eight checks with newlines, in the order listed, and
        /// leaves company and house number unchecked; for example, a blank city and a blank post
        /// code, with everything else valid, give two lines.
        /// </summary>
        public string Error
        {
            get
            {
                List<string> errors = new List<string>();
                errors.Add(this["ShippertName"]);
                errors.Add(this["ShippertProvince"]);
                errors.Add(this["ShippertCity"]);
                errors.Add(this["ShippertAddress"]);
                errors.Add(this["ShippertTelephone"]);
                errors.Add(this["ShippertMobile"]);
                errors.Add(this["ShippertPostCode"]);
                errors.Add(this["ShippertCountryCode"]);
                return String.Join(Environment.NewLine, errors.Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }
        public string this[string columnName]
        {
            get
            {
                // Name, province, street, telephone and mobile may be blank and are checked only
                // for length, while city, post code and country code are required. The limits are
                // 32 for name and post code, 64 for province, city, telephone and mobile, 512 for
                // street, and 2 for country code, so "CN" passes and "CHN" fails.
                switch (columnName)
                {
                    case "ShippertName":
                        if (!String.IsNullOrWhiteSpace(ShippertName) && ShippertName.Length > 32)
                        {
                            return "寄件人名称不能超过32个字符";
                        }
                        break;
                    case "ShippertProvince":
                        if (!String.IsNullOrWhiteSpace(ShippertProvince) && ShippertProvince.Length > 64)
                        {
                            return "寄件人省份不能超过64个字符";
                        }
                        break;
                    case "ShippertCity":
                        if (String.IsNullOrWhiteSpace(ShippertCity))
                        {
                            return "城市不能为空";
                        }
                        else if (ShippertCity.Length > 64)
                        {
                            return "寄件人城市不能超过64个字符";
                        }
                        break;
                    case "ShippertAddress":
                        if (!String.IsNullOrWhiteSpace(ShippertAddress) && ShippertAddress.Length > 512)
                        {
                            return "寄件人街道地址不能超过512个字符";
                        }
                        break;
                    case "ShippertTelephone":
                        if (!String.IsNullOrWhiteSpace(ShippertTelephone) && ShippertTelephone.Length > 64)
                        {
                            return "寄件人电话不能超过64个字符";
                        }
                        break;
                    case "ShippertMobile":
                        if (!String.IsNullOrWhiteSpace(ShippertMobile) && ShippertMobile.Length > 64)
                        {
                            return "寄件人手机不能超过64个字符";
                        }
                        break;
                    case "ShippertPostCode":
                        if (String.IsNullOrWhiteSpace(ShippertPostCode))
                        {
                            return "寄件人邮编不能为空";
                        }
                        else if (ShippertPostCode.Length > 32)
                        {
                            return "寄件人邮编不能超过32个字符";
                        }
                        break;
                    case "ShippertCountryCode":
                        if (String.IsNullOrWhiteSpace(ShippertCountryCode))
                        {
                            return "国家编码不能为空";
                        }
                        else if (ShippertCountryCode.Length > 2)
                        {
                            return "国家编码不能超过2个字符";
                        }
                        break;
                }
                // Unknown column names (including ShippertCompany and ShippertHouseNo) and values
                // that pass their check give an empty string, which IDataErrorInfo treats as no
                // error.
                return String.Empty;
            }
        }
    }
}
