/*
 * Backs the order-creation window: it wraps each source order as an Order row, loads the company's
 * logistics accounts and picks one, and fetches the list of shipping channels once the window has
 * loaded. When the channel list arrives, MappingWays assigns each order a channel from its old
 * shipping way. Submit builds a JSON request body from an order, its products and the sender
 * address, signs it with the chosen account's password, posts it, and on success records the
 * returned tracking number together with quantity-weighted totals on the source order.
 * RefreAddress must have run before JsonDatas, which reads the sender fields from address; Account
 * must be set before any signed request is made.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using SenderAddress = JSON.GTA.Logistics.SYBERIX.ViewModels.SenderAddress;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.WELVIRIO
{
    /// <summary>
    /// IsWaiting and WaitMessage drive the busy indicator; they are set around channel loading and
    /// order submission.
    /// </summary>
    public class ViewModels : INotifyPropertyChanged
    {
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

        /// <summary>
        /// Marked NonSerialized so that handler references are not serialized; subscribers are
        /// stored here through the event's add and remove accessors.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The window this view model serves; its Loaded event starts fetching channels.
        /// </summary>
        CreateOrder createOrder;
        public ObservableCollection<Order> Orders
        {
            get;
            private set;
        }
        ReadOnlyCollection<LogisticsOrder2> Source;
        ShopType ShopType;
        /// <summary>
        /// Keeps the source orders for later mapping, builds one Order per source item in the same
        /// order, then loads the accounts. The account flagged IsDefault is preferred; otherwise
        /// the first account is taken.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            Source = datas;
            ShopType = type;
            this.createOrder = createOrder;
            var _orders = new List<Order>();
            //获取分配的承运商
            foreach (var order in datas)
            {
                _orders.Add(new Order(order));
            }
            Orders = new ObservableCollection<Order>(_orders);
            //获取帐号
            this.Accounts = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccountsClient(Helper.Company));
            if (this.Accounts != null && this.Accounts.Count != 0)
            {
                this.Account = this.Accounts.FirstOrDefault(t => t.IsDefault);
            }
            if (this.Account == null && this.Accounts.IsEmptyAndGreaterThanZero())
            {
                this.Account = this.Accounts.FirstOrDefault();
            }
            // Channel fetching waits for the window's Loaded event, so it begins only after the
            // window is shown.
            this.createOrder.Loaded += createOrder_Loaded;
        }
        IList<Country2> _countrys;
        /// <summary>
        /// Read lazily on first access and then cached. If the source returns null, it is read
        /// again on the next access.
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

        private ObservableCollection<LogisticsAccount> _accounts;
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

        private LogisticsAccount _account;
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

        /// <summary>
        /// Deletes the account on the server by its SeqId and returns the same object; it does not
        /// remove the account from Accounts, so the caller has to update the list.
        /// </summary>
        public LogisticsAccount Delete(LogisticsAccount logisticsAccount)
        {
            LogisticsClientHelper.DeleteAccount(logisticsAccount.SeqId);
            return logisticsAccount;
        }

        List<Channel> _goodTypeS;
        /// <summary>
        /// GoodTypeS, IsRemoteAreaS, Currentcys and Docs all follow the same pattern: the list is
        /// copied by reference from the static member of the same name on Order the first time it
        /// is read.
        /// </summary>
        public List<Channel> GoodTypeS
        {
            get
            {
                if (_goodTypeS == null)
                {
                    _goodTypeS = Order.GoodTypeS;
                }
                return _goodTypeS;
            }
        }
        List<Channel> _isRemoteAreaS;
        public List<Channel> IsRemoteAreaS
        {
            get
            {
                if (_isRemoteAreaS == null)
                {
                    _isRemoteAreaS = Order.IsRemoteAreaS;
                }
                return _isRemoteAreaS;
            }
        }
        List<String> _currentcys;
        public List<String> Currentcys
        {
            get
            {
                if (_currentcys == null)
                {
                    _currentcys = Order.Currentcys;
                }
                return _currentcys;
            }
        }
        List<String> _docs;
        public List<String> Docs
        {
            get
            {
                if (_docs == null)
                {
                    _docs = Order.Docs;
                }
                return _docs;
            }
        }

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

        /// <summary>
        /// Shows the wait message and runs LogisticsChannels through ThreadProxy, with GetCallback
        /// receiving the list or the error.
        /// </summary>
        void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            IsWaiting = true;
            WaitMessage = "正在获取渠道......";
            JSON.GTA.Utilities.ThreadProxy.Execute<List<Channel>>(LogisticsChannels, GetCallback);
        }
        /// <summary>
        /// Asks LogisticsHelper to map the distinct old shipping ways of the source orders onto the
        /// channel names now loaded. When a mapping is returned, each order gets the channel whose
        /// name matches its own old way.
        /// </summary>
        public void MappingWays()
        {
            var ways = new LogisticsHelper().Mapping(ShopType, Helper.Company, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), this.OrderChannels.Select(c => c.Name).ToArray(), true);
            if (ways != null)
            {
                foreach (var order in Orders)
                {
                    // First throws if no channel has the mapped name, so the mapping must yield
                    // only names taken from OrderChannels.
                    order.OrderChannel = this.OrderChannels.First(p => p.Name == ways[order.Source.OldLogistics.ShippingWay]);
                }
            }
        }
        /// <summary>
        /// Clears the busy state before handling the result, so the indicator goes away on both
        /// success and error.
        /// </summary>
        void GetCallback(ThreadProxyCallbackResult callbackResult)
        {
            IsWaiting = false;
            WaitMessage = String.Empty;
            if (callbackResult.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                return;
            }
            var result = callbackResult.Result as List<Channel>;
            // Both properties are set to the same collection instance, so a change through one is
            // visible through the other.
            this.OrderChannels = this.OrderChannelsT = new ObservableCollection<Channel>(result);
            // Mapping runs only after channels exist, since MappingWays reads OrderChannels.
            MappingWays();
        }


        /// <summary>
        /// Fetches the channel list with the same signed form request used elsewhere, with a fixed
        /// page-1 body. Each WayList entry becomes a Channel built from WayName, WayCode and
        /// ECMustForeCast. If Helper.ValidationLogin rejects this view model, an exception asks for
        /// authorization details.
        /// </summary>
        List<Channel> LogisticsChannels()
        {
            try
            {
                if (Helper.ValidationLogin(this))
                {
                    string reqBody = "{\"Page\":\"1\"}";
                    string validKey = (Helper.UserMd5(reqBody, this.Account.AccountPassword));
                    String r = string.Empty;
                    using (WebClient w = new WebClient())
                    {
                        w.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        r = Encoding.UTF8.GetString(w.UploadData(Helper.GetUri("WayList"),
                             Encoding.UTF8.GetBytes(String.Format("Action={0}&UserName={1}&ValidKey={2}&ReqBody={3}", "WayList", this.Account.AccountId,
                             validKey, reqBody))));
                    }
                    var result = Newtonsoft.Json.Linq.JObject.Parse(r);
                    // Success is read from "msg", while the failure text is read from "message".
                    if (result["msg"].Value<String>().Equals("OK"))
                    {
                        var res = new List<Channel>();
                        foreach (var item in result["WayList"].Value<Newtonsoft.Json.Linq.JArray>())
                        {
                            res.Add(new Channel(item.Value<String>("WayName"), item.Value<String>("WayCode"),item.Value<String>("ECMustForeCast")));
                        }
                        return res;
                    }
                    throw new Exception(result["message"].Value<String>());
                }
                throw new Exception("麻烦填写授权信息");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Wraps submit with the busy flag. The whole call runs on the caller's thread.
        /// </summary>
        internal bool Submit(Order order)
        {
            IsWaiting = true;
            var result = submit(order);
            IsWaiting = false;
            return result;
        }
        /// <summary>
        /// Returns true only for an order that was not yet submitted, passes its own validation and
        /// gets an OK reply. Orders already submitted return false and keep their current error
        /// message; every other failure path stores its reason in ErrorMessage.
        /// </summary>
        bool submit(Order order)
        {
            //不能处理失败的
            if (!order.IsSubmitted)
            {
                // Order.Error carries the order's validation text; a non-blank value skips the
                // request and becomes the error message shown to the user.
                String error = order.Error;
                if (String.IsNullOrWhiteSpace(error))
                {
                    string jsonDatas = JsonDatas(order);
                    // The literal here is the escaped newline sequence that JSON serialization
                    // writes inside strings, so line breaks in text fields reach the service as
                    // spaces; this is done before signing, so the signature covers the text as it
                    // is sent.
                    jsonDatas = jsonDatas.Replace("\\r\\n", " ");
                    String validKey = (Helper.UserMd5(jsonDatas, this.Account.AccountPassword));
                    // The body is placed into the form unencoded, where "&" would start a new
                    // field and "+" would read as a space, so both are replaced after the key was
                    // computed over the unreplaced text.
                    jsonDatas = jsonDatas.Replace("+", "[20]").Replace("&", "[amp]");
                    try
                    {
                        string v = String.Empty;
                        using (WebClient w = new WebClient())
                        {
                            w.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                            v = Encoding.UTF8.GetString(w.UploadData(Helper.GetUri("PreOrder"),
                                 Encoding.UTF8.GetBytes(String.Format("Action={0}&UserName={1}&ValidKey={2}&ReqBody={3}", "PreOrder", this.Account.AccountId,
                                 validKey, jsonDatas))));
                        }
                        var o = Newtonsoft.Json.Linq.JObject.Parse(v);
                        if (o["msg"].Value<String>().Equals("OK"))
                        {
                            // The stored totals are weighted by quantity, as in the request body.
                            // For example, 2 × 1.5 kg is recorded as 3.
                            double? price = 0;
                            double? weight = 0;
                            //总申报价格
                            foreach (var pro in order.ContainProduct)
                            {
                                // For example, products priced 10 with quantity 2 and priced 5
                                // with quantity 1 give a stored price of 25.
                                price = price + pro.ProductPrice * pro.ProductQuantity;
                                weight = weight + pro.ProductWeight * pro.ProductQuantity;
                            }
                            // On success "result" holds the tracking number, stored together with
                            // the channel name and the two totals on the source order.
                            var ServiceTrackNo = o["result"].Value<String>();
                            order.Source.NewLogistics = new LogisticsResult2(ServiceTrackNo, order.OrderChannel.Name, price, weight, null, null, null, null);
                            // Marking the order submitted makes any later submit call skip it.
                            order.IsSubmitted = true;
                            order.ErrorMessage = string.Empty;
                            return true;
                        }
                        else
                        {
                            order.ErrorMessage = o["msg"].Value<String>();
                        }
                    }
                    catch (Exception ex)
                    {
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
        /// Builds the request body for one order. Totals are weighted by quantity, and the
        /// per-product names, HS codes, quantities and prices are joined with commas in product
        /// order; for example, quantities 2 and 1 with prices 4 and 10 give "2,1" and "4,10". With
        /// no products, the strings stay empty and both totals are 0.
        /// </summary>
        public string JsonDatas(Order order)
        {
            var productPrice = (double)0.0;
            var productWeight = (double)0.0;
            string ProductNameCn = "";
            string ProductNameEn = "";
            string ProductHsCode = "";
            string productNumber = "";
            string ProductPrice = "";
            int i = 0;
            foreach (var pro in order.ContainProduct)
            {
                productWeight += pro.ProductWeight * pro.ProductQuantity;
                productPrice += pro.ProductPrice * pro.ProductQuantity;
                if (i == 0)
                {
                    ProductNameCn = pro.ProductNameCn;
                    ProductNameEn = pro.ProductNameEn;
                    ProductHsCode = pro.ProductHsCode;
                    ProductPrice = Convert.ToString(pro.ProductPrice);
                    productNumber = Convert.ToString(pro.ProductQuantity);
                }
                else
                {
                    ProductNameCn = String.Join(",", ProductNameCn, pro.ProductNameCn);
                    ProductNameEn = String.Join(",", ProductNameEn, pro.ProductNameEn);
                    ProductHsCode = String.Join(",", ProductHsCode, pro.ProductHsCode);
                    productNumber = String.Join(",", productNumber, Convert.ToString(pro.ProductQuantity));
                    ProductPrice = String.Join(",", ProductPrice, Convert.ToString(pro.ProductPrice));
                }
                i++;
            }
            // One entry is added per package count in GoodNumber, and each entry carries the order
            // dimensions with the whole order weight, not a share of it. A GoodNumber of 0 or less
            // leaves the list empty.
            ArrayList list = new ArrayList();
            for (int a = 0; a < order.GoodNumber; a++)
            {
                var panJianItem = new
                {
                    Length = order.Length,
                    Width = order.Width,
                    Height = order.Height,
                    Weight = productWeight
                };
                list.Add(panJianItem);
            }

            // OrderChannel, RecipientCountryCode and address are dereferenced without a null
            // check, so they must be set before this call. Several optional fields fall back to an
            // empty string when they are null.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                //订单所属仓库ID，用于区分按不同出货仓下单。（必填，通过【路线列表】获取）
                WarehouseId = order.OrderChannel.WarehouseId,
                //物流订单号。英文,数字，-组成。如果自已系统生成，可以传这个参数
                LogisticID = order.TrackingNumber == null ? "" : order.TrackingNumber,
                //平台订单号。由英文、数字组成。如果自已系统生成，不需要LPGJ生成，可以传这个参数
                OrderCode = order.OrderNumber,
                //交易类型Code(必填，通过【交易类型】获取)
                TradeCode = order.GoodType?.Code,
                //包裹数，默认1，大于1时包裹信息件数将无效
                PackNumber = order.GoodNumber ,
                //订单总重量
                Weight = productWeight,
                //订单原始号
                OrderOriginalCode = order.OrderNumber,
                //物流方式Code(必填，通过【路线列表】获取)
                WayCode = order.OrderChannel.Code,
                //订单总申报价值
                DeclareValue = productPrice,
                //币别Code(必填，通过【币别列表】获取)
                CurrencyCode = order.Currency,
                //国家Code(必填，通过【国家列表】获取)
                CountryCode = order.RecipientCountryCode.Code,
                //发货人国家CODE
                PickCountryCode= address.ShippertCountryCode,
                //发货人省CODE
                PickProvinceCode = address.ShippertProvince,
                //发货人市CODE
                PickCityCode = address.ShippertCity,
                //发货人公司
                PickCompany = address.ShippertCompany==null?"": address.ShippertCompany,
                //发货人姓名
                PickName = address.ShippertName,
                //发货人手机
                PickMobile = address.ShippertMobile,
                //发货人联系地址
                PickAddress = address.ShippertAddress,
                //发货人邮编
                PickZip = address.ShippertPostCode,
                //发件人税号类型(1：身份证 2：护照3：企业税号4：其他)
                PickTaxationType = order.SenderTaxType,
                //发件人税号
                PickTaxationNumber = order.SenderTaxNo,
                //发货人ioss号
                PickTaxationIoss=order.SenderIOSS,
                //国家Name（可选）如果CountryID为其它或者为空，国家名则必填；否则以CountryID为准
                CountryName = order.RecipientCountryCode.NameEN,
                //收件人省(只支持省缩写)
                State = order.RecipientProvince,
                //收件人城市
                Town = order.RecipientCity,
                //收件人公司（可选）
                Company = order.RecipientCompany,
                //收件人名称（必填）
                Name = order.RecipientName,
                //收件人手机（可选）
                Mobile = order.RecipientMobile,
                //收件人电话（可选）
                Telephone = order.RecipientTelephone,
                //收件人街道（必填）
                Street = order.RecipientAddress,
                //收件人邮编(可选)
                PostCode = order.RecipientPostCode,
                //收件人税号类型(1：身份证 2：护照 3：organization 4：其他)
                ReceiverTaxationType = order.ReceiverTaxType,
                //收件人税号
                ReceiverTaxationNumber = order.ReceiverTaxNo,
                //收货人邮箱
                Email = order.RecipientEmail,
                //备注信息
                Remark = order.Memo,
                //偏件状态
                RemoteAreaMark= order.IsRemoteArea?.Code==null?"": order.IsRemoteArea?.Code,
                //商品中文名
                ProductNameCn =ProductNameCn,
                //商品英文名
                ProductNameEn =ProductNameEn,
                //商品海关编码
                ProductHsCode =ProductHsCode,
                //商品数量
                ProductQuantity = productNumber,
                //商品申报价值
                ProductPrice = ProductPrice,
                //包装方式
                PackType=order.Package==null?"": order.Package,
                //是否含文件(0：否  1：是)
                IsDoc=order.Doc==null?"": order.Doc,
                //服务类型(可选) 0-预约上门方式，1-分拣后集中送货，2-自送货方式
                ServiceType=order.Service,
                //税金承担方 选项为：买方 卖方
                DutyType=order.TaxPay,
                //是否带电，该选项仅针对日本渠道
                IsBattery=order.BateryType,
                //产品描述 非日本渠道下单必填
                ProductDesc=order.GoodDesc,
                //盘件信息
                PanJianInfos = list
            });
        }


        /// <summary>
        /// Submits each order in turn through submit; b is overwritten on every pass, so the
        /// returned value reflects only the last order, and per-order outcomes are found in
        /// IsSubmitted and ErrorMessage.
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            bool b = false;
            IsWaiting = true;
            foreach (var order in orders)
            {
                b = submit(order);
            }
            IsWaiting = false;
            return b;
        }

        public SenderAddress address { get; private set; }
        /// <summary>
        /// Always replaces address with a new SenderAddress, so without a default sender every
        /// field is left at its default value. ShippertCompany is not copied here; JsonDatas sends
        /// an empty string when it is null.
        /// </summary>
        public void RefreAddress()
        {
            var a = LogisticsClientHelper.GetDefaultAddresser();
            address = new SenderAddress();
            if (a != null)
            {
                address.ShippertAddress = a.Street;
                address.ShippertCity = a.City;
                address.ShippertName = a.Name;
                address.ShippertTelephone = a.Tel;
                address.ShippertMobile = a.Mobile;
                address.ShippertPostCode = a.Zip;
                address.ShippertProvince = a.Province;
                address.ShippertCountryCode = a.Country;
                address.ShippertEmail = a.Email;
            }
        }
    }
}
